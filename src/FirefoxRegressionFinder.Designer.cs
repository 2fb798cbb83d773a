namespace FirefoxRegressionFinder
{
    partial class FirefoxRegressionFinder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.startVersionCombo = new System.Windows.Forms.ComboBox();
            this.toVersionCombo = new System.Windows.Forms.ComboBox();
            this.startButton = new System.Windows.Forms.Button();
            this.urlOrFiletextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.browse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // startVersionCombo
            // 
            this.startVersionCombo.FormattingEnabled = true;
            this.startVersionCombo.Location = new System.Drawing.Point(15, 34);
            this.startVersionCombo.Name = "startVersionCombo";
            this.startVersionCombo.Size = new System.Drawing.Size(121, 21);
            this.startVersionCombo.TabIndex = 0;
            this.startVersionCombo.SelectedIndexChanged += new System.EventHandler(this.startVersionCombo_SelectedIndexChanged);
            // 
            // toVersionCombo
            // 
            this.toVersionCombo.FormattingEnabled = true;
            this.toVersionCombo.Location = new System.Drawing.Point(480, 33);
            this.toVersionCombo.Name = "toVersionCombo";
            this.toVersionCombo.Size = new System.Drawing.Size(121, 21);
            this.toVersionCombo.TabIndex = 1;
            this.toVersionCombo.SelectedIndexChanged += new System.EventHandler(this.toVersionCombo_SelectedIndexChanged);
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(15, 205);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 2;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // urlOrFiletextBox
            // 
            this.urlOrFiletextBox.Location = new System.Drawing.Point(15, 133);
            this.urlOrFiletextBox.Name = "urlOrFiletextBox";
            this.urlOrFiletextBox.Size = new System.Drawing.Size(586, 20);
            this.urlOrFiletextBox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(238, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Url or file to run for testing. (leave black for blank)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "From";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(477, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "To";
            // 
            // browse
            // 
            this.browse.Location = new System.Drawing.Point(608, 129);
            this.browse.Name = "browse";
            this.browse.Size = new System.Drawing.Size(75, 23);
            this.browse.TabIndex = 7;
            this.browse.Text = "browse";
            this.browse.UseVisualStyleBackColor = true;
            this.browse.Click += new System.EventHandler(this.browse_Click);
            // 
            // FirefoxRegressionFinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 240);
            this.Controls.Add(this.browse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.urlOrFiletextBox);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.toVersionCombo);
            this.Controls.Add(this.startVersionCombo);
            this.Name = "FirefoxRegressionFinder";
            this.Text = "Firefox Regression Finder";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox startVersionCombo;
        private System.Windows.Forms.ComboBox toVersionCombo;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.TextBox urlOrFiletextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button browse;
    }
}

namespace FirefoxRegressionFinder
{
    /// <summary>
    /// The platform whose build GetFullDownloadUrl points at.
    /// </summary>
    public enum FirefoxVersionPlatform
    {
        Win32
    }
}

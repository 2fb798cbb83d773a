using System;
using System.Collections.Generic;
using System.Linq;

namespace FirefoxRegressionFinder
{
    /// <summary>
    /// Finds neighbouring and midpoint versions in an unordered list, sorting with
    /// FirefoxVersionComparer on every call so callers need not keep the list sorted.
    /// </summary>
    public static class FirefoxVersionPicker
    {
        #region Static Methods

        /// <summary>
        /// Returns the version just above current, or FirefoxVersion.Null when current is the
        /// highest or is absent from the collection.
        /// </summary>
        public static FirefoxVersion Next(IEnumerable<FirefoxVersion> unorderedCollection, FirefoxVersion current)
        {
            // start each time from the top to ensure ascending order.
            return unorderedCollection
                // order lowest to highest
                .OrderBy(x => x, new FirefoxVersionComparer())
                // skip unitil we hit the current Version
                .SkipWhile(x => !x.Equals(current))
                // skip current
                .Skip(1)
                // take the very next version.
                .Take(1)
                .FirstOrDefault()
                ;
        }

        /// <summary>
        /// Returns the version just below current, or FirefoxVersion.Null when current is the
        /// lowest or is absent from the collection.
        /// </summary>
        public static FirefoxVersion Previous(IEnumerable<FirefoxVersion> unorderedCollection, FirefoxVersion current)
        {
            // start each time from the bottom to ensure descending order.
            return unorderedCollection
                // order highest to lowest
                .OrderByDescending(x => x, new FirefoxVersionComparer())
                // skip unitil we hit the current Version
                .SkipWhile(x => !x.Equals(current))
                // skip current
                .Skip(1)
                // take the next version up. 
                .Take(1)
                .FirstOrDefault()
                ;
        }

        /// <summary>
        /// Returns a version strictly after start and up to end inclusive, or Null when end is
        /// never reached after start or nothing lies between them.
        /// </summary>
        public static FirefoxVersion Middle(IEnumerable<FirefoxVersion> unorderedCollection, FirefoxVersion start, FirefoxVersion end)
        {
            // Set once end has been taken, so TakeWhile stops on the element after end while still
            // yielding end itself.
            bool found = false;
            var between = unorderedCollection
                // order lowest to highest
                .OrderBy(x => x, new FirefoxVersionComparer())
                // skip unitil we hit the start Version
                .SkipWhile(x => !x.Equals(start))
                // skip start
                .Skip(1)
                // take whilst between end
                .TakeWhile(x => { var ret = !found; found = found || x.Equals(end); return ret; })
                .ToArray();

            if (!found) return FirefoxVersion.Null;
            if (!between.Any()) return FirefoxVersion.Null;
            // Index is rounded down over the range including end, e.g. five versions after start
            // give index 2, two give index 0, one gives end itself.
            return between
                .Skip((between.Count() - 1) / 2)
                .FirstOrDefault();
        }

        #endregion
    }
}

using System;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Maintained the count and creation criteria of <code>SceneryObjectType</code>
    /// </summary>
    public class FSObjectMetaData
    {
        #region fields

        private Enumerations.SceneryObjectType type;
        private int minimumVersion;
        private int minOccurs;
        private int maxOccurs;
        /// <summary>
        /// Starts at zero, even when minOccurs is above zero.
        /// </summary>
        private int count;

        #endregion

        /// <summary>
        /// Constructor to create instanse of the object
        /// </summary>
        /// <param name="type">SceneryObjectType of this instance</param>
        /// <param name="minimumVersion">Minimum sim version suppporting this type</param>
        /// <param name="min">Minimum instances allowed</param>
        /// <param name="max">Maximum instance allowed, -1 = unlimited</param>
        public FSObjectMetaData(Enumerations.SceneryObjectType type, int minimumVersion, int min, int max)
        {
            this.type = type;
            this.minimumVersion = minimumVersion;
            this.minOccurs = min;
            this.maxOccurs = max;
        }

        /// <summary>
        /// Adds a an instance of <code>SceneryObjectType</code> if maximum not exceeded
        /// </summary>
        public void Increment()
        {
            // A maxOccurs of -1 means no limit. With max 2 and count 2, the check sees 3 > 2 and
            // throws.
            if ((maxOccurs != -1) && ((count +1) > maxOccurs))
            {
                throw new OverflowException("Exceeded maximum occurs");
            }
            // The count changes only after the check passes, so a throw leaves it as it was.
            count++;
        }

        /// <summary>
        /// Removes an instance of <code>SceneryObjectType</code> if minimum is not exceeded.
        /// </summary>
        public void Decrement()
        {
            // With minOccurs 1 and count 1, the check sees 0 < 1 and throws. Only Decrement
            // enforces the minimum. Increment never does.
            if ((count - 1) < minOccurs) throw new OverflowException("Below minimum occurs");
            count--;
        }

        /// <summary>
        /// <code>SceneryObjectType</code> as a string
        /// </summary>
        public string Type { get { return type.ToString(); } }

        /// <summary>
        /// Minimum version support by Sim
        /// </summary>
        public int MinimumVersion { get { return minimumVersion; } }

        /// <summary>
        /// Minimum occurances supported
        /// </summary>
        public int MinOccurs { get { return minOccurs; } }

        /// <summary>
        /// Maximum occurances supported
        /// </summary>
        public int MaxOccurs { get { return maxOccurs; } }

        /// <summary>
        /// Current number occuring within the object
        /// </summary>
        public int Count { get { return count; } }

    }
}

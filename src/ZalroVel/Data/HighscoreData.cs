/*
 * Stores one highscore entry (name, score, tries, level and a ranked flag) and defines the order
 * used when lists of entries are sorted. Values are set only through the constructors, one taking
 * field values and one copying another entry, and are read through properties.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class HighscoreData : IComparable<HighscoreData>
    {
        #region Fields
        
        [SerializeField]
        private string name;
        
        [SerializeField]
        private ulong score;

        [SerializeField]
        private uint tries;

        [SerializeField]
        private uint level;

        [SerializeField]
        private bool ranked;

        #endregion

        #region Constructors

        public HighscoreData (string name, ulong score, uint tries, uint level, bool ranked)
        {
            this.name = name;
            this.score = score;
            this.tries = tries;
            this.level = level;
            this.ranked = ranked;
        }

        /// <summary>
        /// A null source leaves every field at its default. The name is copied through Name, so a
        /// copy never holds a null name.
        /// </summary>
        public HighscoreData (HighscoreData highscore)
        {
            if (highscore != null)
            {
                this.name = highscore.Name;
                this.score = highscore.score;
                this.tries = highscore.tries;
                this.level = highscore.level;
                this.ranked = highscore.ranked;
            }
        }
        
        #endregion

        #region Properties
        
        public string Name
        {
            get
            {
                // A null name is replaced by an empty string and stored, so CompareTo always has a
                // string to compare.
                if (this.name == null)
                    this.name = string.Empty;

                return this.name;
            }
        }
        
        public ulong Score
        {
            get
            {
                return this.score;
            }
        }

        public uint Tries
        {
            get
            {
                return this.tries;
            }
        }

        public uint Level
        {
            get
            {
                return this.level;
            }
        }

        public bool Ranked
        {
            get
            {
                return this.ranked;
            }
        }
        
        #endregion

        #region IComparable

        /// <summary>
        /// Orders by score descending, then tries ascending, then level descending, then name
        /// ascending, then ranked entries before unranked ones. For example, of two 500-point
        /// entries with 3 and 5 tries, the 3-try entry sorts first. A null other returns 1, placing
        /// this entry after it.
        /// </summary>
        public int CompareTo(HighscoreData other)
        {
            var output = 1;

            if (other != null)
            {
                output = other.score.CompareTo(this.score);

                if (output == 0)
                {
                    output = this.tries.CompareTo(other.tries);

                    if (output == 0)
                    {
                        output = other.level.CompareTo(this.level);
                        
                        if (output == 0)
                        {
                            // string.CompareTo compares using the current culture.
                            output = this.Name.CompareTo(other.Name);

                            if (output == 0)
                                output = other.ranked.CompareTo(this.ranked);
                        }
                    }
                }
            }
            
            return output;
        }

        #endregion
    }
}

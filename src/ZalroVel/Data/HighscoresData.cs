/*
 * Keeps a sorted highscore list with a base rank and an ID, which is a hash of the entries, the
 * base rank and Options.APIOptions.AppSecret. Every read of Highscores or ID first runs
 * CheckValidity, which empties the list when the stored ID does not match the hash recomputed from
 * the current data. Assigning Highscores sorts the entries and stamps a matching ID.
 */
#region Usings

using System;

using UnityEngine;

using Utils;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class HighscoresData
    {
        #region Fields

        [SerializeField]
        private HighscoreData[] highscores;

        [SerializeField]
        private string id;

        [SerializeField]
        private uint baseRank = 1;

        /// <summary>
        /// Hash recomputed from the data. It is not serialized, so after loading it is rebuilt on
        /// the first read and compared with the stored id.
        /// </summary>
        private string trueID;

        #endregion

        #region Constructors

        public HighscoresData ()
        {

        }

        public HighscoresData (HighscoresData highscores)
        {
            if (highscores != null)
            {
                // The base rank is copied first because the Highscores setter hashes it into the
                // new ID.
                this.baseRank = highscores.baseRank;
                this.Highscores = highscores.Highscores;
            }
        }

        #endregion

        #region Properties

        public HighscoreData[] Highscores
        {
            get
            {
                this.CheckValidity();
                return this.highscores;
            }
            set
            {
                if (value != null)
                {
                    // The HashSet drops repeated references to the same entry object before the
                    // list is sorted with HighscoreData.CompareTo; entries that are equal in value
                    // but are distinct objects both stay.
                    var filteredHighscores = new System.Collections.Generic.HashSet<HighscoreData>(value);
                    var listHighscores = new System.Collections.Generic.List<HighscoreData>(filteredHighscores);
                    
                    listHighscores.Sort();
                    this.highscores = listHighscores.ToArray();

                    listHighscores.Clear();
                    filteredHighscores.Clear();

                    this.id = this.GetID();
                    this.trueID = this.id;
                }
            }
        }

        public string ID
        {
            get
            {
                this.CheckValidity();
                return this.id;
            }
        }

        public uint BaseRank
        {
            get
            {
                return this.baseRank;
            }
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Builds "name;score;tries;level|" for each entry, then appends "baseRank|" and the app
        /// secret, and hashes the result. For example, one entry A, 10, 3, 2 with base rank 1 gives
        /// "A;10;3;2|1|" followed by the secret. A null array is first replaced by an empty one.
        /// </summary>
        private string GetID ()
        {
            var stringBuilder = new System.Text.StringBuilder();

            if (this.highscores == null)
                this.highscores = new HighscoreData[0];

            foreach (var highscore in this.highscores)
            {
                stringBuilder.Append(highscore.Name);
                stringBuilder.Append(";");
                stringBuilder.Append(highscore.Score);
                stringBuilder.Append(";");
                stringBuilder.Append(highscore.Tries);
                stringBuilder.Append(";");
                stringBuilder.Append(highscore.Level);
                stringBuilder.Append("|");
            }

            stringBuilder.Append(this.baseRank);
            stringBuilder.Append("|");

            stringBuilder.Append(Options.APIOptions.AppSecret);
            
            // Lowercased so it matches CheckValidity's lowercased comparison of the stored id.
            return Cryptography.SHA512(stringBuilder.ToString()).ToLower();
        }

        private void CheckValidity ()
        {
            if (this.trueID == null)
                this.trueID = this.GetID();

            // An empty or missing stored id is treated as invalid: a new id is taken and the list
            // is emptied.
            if (this.id == null || this.id == string.Empty)
            {
                this.id = this.GetID();
                this.trueID = this.id;

                this.highscores = new HighscoreData[0];
            }
            else if (this.id.ToLower() != this.trueID)
            {
                // A stored id that differs from the hash, ignoring case, is replaced and the list
                // is emptied.
                this.id = this.trueID;

                this.highscores = new HighscoreData[0];
            }
        }

        #endregion
    }
}

/*
 * Builds the body for posting highscores: the app name, the user UUID, and a fresh HighscoresData
 * holding copies of only the ranked entries from the given list.
 */
#region Usings

using System;

using UnityEngine;


#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class HighscorePostRequestData
    {
        #region Fields

        [SerializeField]
        private string appName;

        [SerializeField]
        private string userUUID;

        [SerializeField]
        private HighscoresData highscores;
        
        #endregion

        #region Constructors
        
        public HighscorePostRequestData (string appName, string userUUID, HighscoresData highscores)
        {
            var filteredHighscores = new System.Collections.Generic.List<HighscoreData>();

            this.appName = appName;
            this.userUUID = userUUID;
            // The new set keeps its default base rank of 1 rather than the source's.
            this.highscores = new HighscoresData();

            // Entries are copied, so the request shares no entry objects with the caller's list;
            // null and unranked entries are dropped.
            foreach (var highscore in highscores.Highscores)
                if (highscore != null && highscore.Ranked)
                    filteredHighscores.Add(new HighscoreData(highscore));
            
            // Goes through the setter, so the kept entries are sorted and the ID is recomputed
            // over them alone.
            this.highscores.Highscores = filteredHighscores.ToArray();

            filteredHighscores.Clear();
        }
        
        #endregion

        #region Properties

        public string AppName
        {
            get
            {
                return this.appName;
            }
        }
        
        public string UserUUID
        {
            get
            {
                return this.userUUID;
            }
        }

        public HighscoresData Highscores
        {
            get
            {
                return this.highscores;
            }
        }
        
        #endregion
    }
}

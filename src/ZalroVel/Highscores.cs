/*
 * Keeps two cached highscore tables fetched from a web API, one requested with the player's UUID
 * and one starting at rank 1, and posts the locally saved scores back. Each Update call starts a
 * GET for a table when none exists or the last one is older than RequestTimeMinutes, then handles
 * any result not yet processed, parsing a finished response's JSON into the cached HighscoresData.
 * Shared static flags link the calls: AddHighscore marks scores for posting, a successful
 * PostHighscore clears that mark, and the network error dialog appears once until a later success
 * allows it again.
 */
using ZalroVel.Data;
using ZalroVel.Managers;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Utils;

namespace ZalroVel
{
    public static class Highscores
    {
        private static HighscoresData onlineHighscore;
        private static HighscoresData top100Highscore;

        /// <summary>
        /// Gets the online highscores if any available. Otherwise <see cref="HighscoresData.Highscores"/> is empty array.
        /// </summary>
        public static HighscoresData OnlineHighscores
        {
            get
            {
                return onlineHighscore;
            }
        }

        /// <summary>
        /// Gets the first 100 highscores if any available. Otherwise <see cref="HighscoresData.Highscores"/> is empty array.
        /// </summary>
        public static HighscoresData Top100Highscores
        { 
            get
            {
                return top100Highscore;
            }
        }

        /// <summary>
        /// Start time of each request, compared with RequestTimeMinutes to decide when to discard
        /// it and send a new one.
        /// </summary>
        private static DateTime onlineHighscoreFetchDateTime;
        private static DateTime top100HighscoreFetchDateTime;
        /// <summary>
        /// Requests are kept after they finish, so no new request is sent until the timeout has
        /// passed.
        /// </summary>
        private static UnityWebRequest onlineHighscoreWebRequest;
        private static UnityWebRequest top100HighscoreWebRequest;
        /// <summary>
        /// True when saved scores need posting. It starts true, so the first PostHighscore after
        /// the class is initialized posts, and AddHighscore sets it again.
        /// </summary>
        private static bool postHighscore = true;
        /// <summary>
        /// Allows the network error dialog. It is cleared when the dialog is shown and set again
        /// after a successful fetch or post, so a run of failures shows only one dialog.
        /// </summary>
        private static bool showNetworkError = true;
        /// <summary>
        /// True while a request's result has not been handled. It is set when the request is sent
        /// and cleared once its error or response is processed, so each response is parsed at most
        /// once.
        /// </summary>
        private static bool serializeOnlineHighscore;
        private static bool serializeTop100Highscore;

        /// <summary>
        /// Updates both online highscores and the first 100 highscores.
        /// If the request has timed out a new request will be sent. Otherwise may result in no updates at all.
        /// </summary>
        public static void Update()
        {
            SaveGameData saveGame = Game.GetSaveGameData<SaveGameData>();

            // The player's table is requested only once a UUID is stored; the rank-1 table is
            // requested regardless.
            if (saveGame != null && 0 < saveGame.UserUUID.Length)
            {
                RequestHighscore(ref onlineHighscoreWebRequest, ref onlineHighscoreFetchDateTime, ref serializeOnlineHighscore, Options.APIOptions.APIURI + "?mode=online&appName=" + WWW.EscapeURL(Options.APIOptions.AppName) + "&userUUID=" + WWW.EscapeURL(saveGame.UserUUID) + "&entries=100");
            }

            // Requests go out before results are checked, so a request sent in this call is
            // checked right away and is usually not finished yet.
            RequestHighscore(ref top100HighscoreWebRequest, ref top100HighscoreFetchDateTime, ref serializeTop100Highscore, Options.APIOptions.APIURI + "?mode=online&appName=" + WWW.EscapeURL(Options.APIOptions.AppName) + "&baseRank=1&entries=100");
            RetrieveHighscore(ref onlineHighscore, ref serializeOnlineHighscore, onlineHighscoreWebRequest);
            RetrieveHighscore(ref top100Highscore, ref serializeTop100Highscore, top100HighscoreWebRequest);
        }

        private static void RequestHighscore(ref UnityWebRequest highscoreWebRequest, ref DateTime highscoreFetchDateTime, ref bool serializeHighscore, string highscoreAPIURI)
        {
            DateTime dateTime = DateTime.Now;

            if (null != highscoreWebRequest)
            {
                // Example: with RequestTimeMinutes at 5, a request started 4.9 minutes ago is
                // kept, while one started 5 minutes ago is disposed and replaced, even if it is
                // still in flight.
                if ((dateTime - highscoreFetchDateTime).TotalMinutes >= Options.APIOptions.RequestTimeMinutes)
                {
                    highscoreWebRequest.Dispose();
                    highscoreWebRequest = null;
                }
            }

            if (null == highscoreWebRequest)
            {
                highscoreWebRequest = UnityWebRequest.Get(highscoreAPIURI);
                highscoreWebRequest.downloadHandler = new DownloadHandlerBuffer();
                highscoreWebRequest.SendWebRequest();
                highscoreFetchDateTime = dateTime;
                serializeHighscore = true;
            }
        }

        private static void RetrieveHighscore(ref HighscoresData highscore, ref bool serializeHighscore, UnityWebRequest highscoreWebRequest)
        {
            if (null != highscoreWebRequest)
            {
                if (serializeHighscore)
                {
                    HighscoresManagerScript highscoresManager = HighscoresManagerScript.Instance;

                    // Order: network failure first, then HTTP error status, then a completed
                    // response. An unfinished request matches none of these, so the flag stays set
                    // and the next Update checks it again.
                    if (highscoreWebRequest.isNetworkError)
                    {
                        Utils.Logger.LogError(highscoreWebRequest.error);

                        if (showNetworkError)
                        {
                            showNetworkError = false;
                            // Titles and messages come from the highscores manager's translations
                            // when the manager and the translation exist; otherwise the English
                            // text is used.
                            Dialog.Show(highscoresManager == null ? "Network error" : highscoresManager.NetworkErrorTranslation == null ? "Network error" : highscoresManager.NetworkErrorTranslation.ToString(), highscoresManager == null ? "Network can't be reached right now." : highscoresManager.NetworkErrorMessageTranslation == null ? "Network can't be reached right now." : highscoresManager.NetworkErrorMessageTranslation.ToString(), EDialogType.Error, EDialogButtons.OK);
                        }
                        
                        Debug.LogError(highscoreWebRequest.error);
                        serializeHighscore = false;
                    }
                    else if (highscoreWebRequest.isHttpError)
                    {
                        string text = highscoreWebRequest.downloadHandler.text;

                        try
                        {
                            ErrorResponseData errorResponseData = JsonUtility.FromJson<ErrorResponseData>(text);

                            if (errorResponseData != null)
                            {
                                text = errorResponseData.Error;
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }

                        Utils.Logger.LogError(highscoreWebRequest.downloadHandler.text);
                        Dialog.Show(highscoresManager == null ? "Request error" : highscoresManager.RequestErrorTranslation == null ? "Request error" : highscoresManager.RequestErrorTranslation.ToString(), text, EDialogType.Error, EDialogButtons.OK);
                        Debug.LogError(highscoreWebRequest.downloadHandler.text);
                        serializeHighscore = false;
                    }
                    else if (highscoreWebRequest.isDone)
                    {
                        try
                        {
                            // If parsing throws, the previous table stays in place. The flag is
                            // still cleared, so the same response is not parsed again.
                            highscore = JsonUtility.FromJson<HighscoresData>(highscoreWebRequest.downloadHandler.text);
                            showNetworkError = true;
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e);
                        }
                        
                        serializeHighscore = false;
                    }
                }
            }
        }

        /// <summary>
        /// Posts the array of highscores found in <see cref="SaveGameData.Highscores"/> if available.
        /// </summary>
        public static System.Collections.IEnumerator PostHighscore()
        {
            SaveGameData saveGame = Game.GetSaveGameData<SaveGameData>();

            // Runs as a coroutine. Nothing is sent unless scores were added since the last
            // successful post, or no post has succeeded since the class was initialized.
            if (saveGame != null && postHighscore)
            {
                // The body is built from the app name, the stored UUID and all saved highscores,
                // not just the newest one.
                UnityWebRequest webRequest = UnityWebRequest.Post(Options.APIOptions.APIURI, JsonUtility.ToJson(new HighscorePostRequestData(Options.APIOptions.AppName, saveGame.UserUUID, saveGame.Highscores)));
                webRequest.downloadHandler = new DownloadHandlerBuffer();
                yield return webRequest.SendWebRequest();

                if (webRequest.isNetworkError)
                {
                    Utils.Logger.LogError(webRequest.error);
                    Debug.LogError(webRequest.error);
                }
                else if (webRequest.isHttpError)
                {
                    string text = webRequest.downloadHandler.text;
                    
                    try
                    {
                        ErrorResponseData errorResponseData = JsonUtility.FromJson<ErrorResponseData>(text);

                        if (errorResponseData != null)
                        {
                            text = errorResponseData.Error;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }

                    Utils.Logger.LogError(webRequest.downloadHandler.text);
                    Debug.LogError(webRequest.downloadHandler.text);
                }
                else
                {
                    string text = webRequest.downloadHandler.text;

                    try
                    {
                        HighscorePostResponseData highscorePostResponseData = JsonUtility.FromJson<HighscorePostResponseData>(text);

                        if (highscorePostResponseData != null)
                        {
                            // Both UUIDs are lowercased so the comparison ignores case. A
                            // non-empty UUID from the server that differs from the stored one
                            // replaces it and is saved, so later Update calls request the player's
                            // table with it.
                            string highscorePostResponseUserUUID = highscorePostResponseData.UserUUID.ToLower();

                            if (0 < highscorePostResponseUserUUID.Length && highscorePostResponseUserUUID != saveGame.UserUUID.ToLower())
                            {
                                saveGame.UserUUID = highscorePostResponseUserUUID;
                                Game.Save();
                            }

                            // Only a parsed success response clears the post mark. Network and
                            // HTTP errors leave it set, so a later call posts again.
                            postHighscore = false;
                            showNetworkError = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }

                webRequest.downloadHandler.Dispose();
                webRequest.Dispose();
            }
        }

        /// <summary>
        /// Includes a new highscore in <see cref="SaveGameData.Highscores"/>.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="score">Score</param>
        /// <param name="tries">Tries</param>
        /// <param name="level">Level</param>
        /// <param name="ranked">Ranked</param>
        public static void AddHighscore(string name, ulong score, uint tries, uint level, bool ranked)
        {
            SaveGameData saveGame = Game.GetSaveGameData<SaveGameData>();

            if (saveGame != null)
            {
                // Copies the saved array into a list, appends the new entry and writes a new array
                // back. Entries are not sorted, deduplicated or capped here.
                System.Collections.Generic.List<HighscoreData> highscoreDataList = new System.Collections.Generic.List<HighscoreData>(saveGame.Highscores.Highscores);
                highscoreDataList.Add(new HighscoreData(name, score, tries, level, ranked));
                saveGame.Highscores.Highscores = highscoreDataList.ToArray();
                highscoreDataList.Clear();
                // Saves at once and marks the scores for posting; the upload happens only when
                // PostHighscore runs.
                Game.Save();
                postHighscore = true;
            }
        }


    }
}

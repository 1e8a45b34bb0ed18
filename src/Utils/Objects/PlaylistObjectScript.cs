using UnityEngine;
using Utils.Data;

namespace Utils.Objects
{
    /// <summary>
    /// The music titles of the playlist.
    /// </summary>
    [CreateAssetMenu(fileName = "Playlist", menuName = "Utils/Playlist")]
    public class PlaylistObjectScript : ScriptableObject
    {
        [SerializeField]
        private MusicTitleData[] musicTitles;

        /// <summary>
        /// Gets the music titles; none when the asset holds none.
        /// </summary>
        public MusicTitleData[] MusicTitles
        {
            get
            {
                if (null == musicTitles)
                {
                    musicTitles = new MusicTitleData[0];
                }

                return musicTitles;
            }
        }
    }
}

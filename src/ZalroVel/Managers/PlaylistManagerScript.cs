/*
 * Fills a vertically laid out list with one panel per playlist title, sorted, and sizes its own
 * RectTransform height to fit them. Start builds the panels once and keeps their controllers.
 * Update refreshes each of them every frame and returns to the main menu on Escape.
 */
using ZalroVel.Controllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Data;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines a <see cref="PlaylistManagerScript"/>.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(VerticalLayoutGroup))]
    public class PlaylistManagerScript : MonoBehaviour
    {
        #region private fields

        [SerializeField]
        private GameObject musicPanelAsset;

        private List<MusicPanelControllerScript> musicPanels = new List<MusicPanelControllerScript>();

        #endregion private fields

        #region public methods

        /// <summary>
        /// Show main menu.
        /// </summary>
        public void ShowMainMenu()
        {
            GameManager.AnalyticsEvent("showMainMenu");

            SceneLoaderManager.LoadScene("MainMenuScene");
        }

        /// <summary>
        /// This function is called before the first frame update.
        /// </summary>
        private void Start()
        {
            var rect_transform = GetComponent<RectTransform>();
            var vertical_layout_group = GetComponent<VerticalLayoutGroup>();

            if (musicPanelAsset != null && rect_transform != null && vertical_layout_group != null)
            {
                // Sorts a copy, so the order of AudioManager.Playlist itself is left alone. The
                // order comes from the default comparer of MusicTitleData.
                var music_titles_data = new List<MusicTitleData>(AudioManager.Playlist);
                var height = 0f;

                music_titles_data.Sort();

                foreach (var music_title_data in music_titles_data)
                {
                    if (music_title_data != null)
                    {
                        var music_panel = Instantiate(musicPanelAsset);

                        if (music_panel != null)
                        {
                            var rect = music_panel.GetComponent<RectTransform>();
                            var controller = music_panel.GetComponent<MusicPanelControllerScript>();

                            if (rect != null && controller != null)
                            {
                                // Passing false keeps the prefab's local position, scale and size
                                // instead of preserving its world placement under the new parent.
                                rect.SetParent(rect_transform, false);

                                controller.FillValues(music_title_data);

                                // Adds the panel's rect height as it is at instantiation time.
                                height += rect.rect.height;

                                musicPanels.Add(controller);
                            }
                            else
                            {
                                // Instances missing either component are removed, so they add
                                // nothing to the height or the list.
                                Destroy(music_panel);
                            }
                        }
                    }
                }

                if (music_titles_data.Count > 0)
                {
                    // Gaps are counted between all entries of the sorted list. Example: three
                    // panels 50 high, spacing 10 and padding 5 top and bottom give 150 + 20 + 10 =
                    // 180.
                    height += vertical_layout_group.spacing * (music_titles_data.Count - 1);
                }

                // The width is kept; only the height is set, padding included.
                rect_transform.sizeDelta = new Vector2(rect_transform.sizeDelta.x, height + vertical_layout_group.padding.top + vertical_layout_group.padding.bottom);
            }
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowMainMenu();
            }

            // Panels are refreshed every frame. The null check skips any panel destroyed since
            // Start.
            foreach (var music_panel in musicPanels)
            {
                if (music_panel != null)
                {
                    music_panel.UpdateVisuals();
                }
            }
        }

        #endregion public methods
    }
}

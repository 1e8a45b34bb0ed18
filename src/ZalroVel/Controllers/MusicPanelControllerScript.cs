/*
 * Drives one music row: a scrolling label that cycles through a title, an author line and a
 * description, a play/stop button, a position slider and an elapsed/total time text. FillValues
 * assigns the MusicTitleData, PlayStop starts or stops it through AudioManager, and UpdateVisuals
 * refreshes everything; because it adds Time.deltaTime on each call, it expects one call per
 * frame. Seeking acts only while this row's clip is the clip AudioManager holds. The label state
 * (mode, scroll offset, elapsed time, last rendered text) lives in fields shared by the properties
 * and UpdateVisuals.
 */
#region Usings

using ZalroVel.Data;

using Utils;
using Utils.Data;
using Utils.Objects;

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ZalroVel.Controllers
{
    [RequireComponent(typeof(RectTransform))]
    public class MusicPanelControllerScript : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private TranslationObjectScript byTranslation;

        [SerializeField]
        private Sprite playSprite;

        [SerializeField]
        private Sprite stopSprite;

        [SerializeField]
        private Slider musicTimeSlider;

        [SerializeField]
        private Image playStopButtonImage;

        [SerializeField]
        private Text titleAuthorText;

        [SerializeField]
        private Text musicTimeText;

        /// <summary>
        /// Width in characters of the visible label window.
        /// </summary>
        [SerializeField]
        private uint titleAuthorDescriptionCharacterLimit = 18;

        /// <summary>
        /// Seconds per one-character scroll step while the text still runs past the window.
        /// </summary>
        [SerializeField]
        private float titleAuthorDescriptionScrollTime = 0.25f;

        /// <summary>
        /// Seconds a label stays once its remaining text fits the window, before the next mode is
        /// shown.
        /// </summary>
        [SerializeField]
        private float titleAuthorDescriptionChangeTime = 2f;

        private MusicTitleData musicTitle;

        /// <summary>
        /// The seek setters do nothing while this is false. UpdateVisuals clears it while it writes
        /// the slider, so a setter reached from that write cannot move the playback position.
        /// </summary>
        private bool enableSkipEvent = true;

        private ETitleAuthorDescriptionMode titleAuthorDescriptionMode;

        /// <summary>
        /// The value -1 marks the unscrolled start, and rendering treats it like 0, so the first
        /// view is held one extra step. For example, a 20-character text with limit 18 steps
        /// through -1, 0, 1 and 2 and then changes mode, showing characters 0-17 twice, then 1-18,
        /// then 2-19.
        /// </summary>
        private int titleAuthorDescriptionScrollOffset = -1;

        /// <summary>
        /// Seconds accumulated toward the next scroll or mode step.
        /// </summary>
        private float titleAuthorDescriptionElapsedTime;

        /// <summary>
        /// Cached label text, so the label is recomputed only on a step and not every frame; null
        /// forces a fresh render.
        /// </summary>
        private string lastRenderedTitleAuthorDescription;
        
        #endregion

        #region Properties

        /// <summary>
        /// Reads the slider value, or 0 without a slider. Writing maps the value's position between
        /// the slider's min and max onto AudioManager's sample count and seeks there; for example,
        /// 0.5 on a 0-1 slider over 441000 samples seeks to 220500. Writes are ignored unless this
        /// row's clip is loaded and enableSkipEvent is set.
        /// </summary>
        public float MusicTimeProgress
        {
            get
            {
                return (this.musicTimeSlider == null) ? 0 : this.musicTimeSlider.value;
            }
            set
            {
                if (this.musicTitle != null && this.musicTimeSlider != null && this.enableSkipEvent && this.musicTitle.AudioClip != null && this.musicTitle.AudioClip == AudioManager.MusicAudioClip)
                    AudioManager.MusicTimeSamples = Mathf.RoundToInt(AudioManager.MusicAudioClipSamples * ((value - this.musicTimeSlider.minValue) / (this.musicTimeSlider.maxValue - this.musicTimeSlider.minValue)));
            }
        }

        /// <summary>
        /// Uses the same guard as MusicTimeProgress but works in raw samples; reads give 0 when
        /// another clip or none is loaded.
        /// </summary>
        private int MusicTimeSamples
        {
            get
            {
                if (this.musicTitle == null)
                    return 0;

                if (AudioManager.MusicAudioClip == null || AudioManager.MusicAudioClip != this.musicTitle.AudioClip)
                    return 0;

                return AudioManager.MusicTimeSamples;
            }
            set
            {
                if (this.musicTitle != null && this.enableSkipEvent && this.musicTitle.AudioClip != null && this.musicTitle.AudioClip == AudioManager.MusicAudioClip)
                    AudioManager.MusicTimeSamples = value;
            }
        }

        /// <summary>
        /// Returns the trimmed text for the current mode. The author gets the translated "by"
        /// prefix (or plain "by") only when it is non-empty, and with no title assigned the result
        /// is an empty string.
        /// </summary>
        private string TitleAuthorDescription
        {
            get
            {
                string output = null;

                if (this.musicTitle != null)
                    switch (this.titleAuthorDescriptionMode)
                    {
                        case ETitleAuthorDescriptionMode.Title:
                            {
                                output = this.musicTitle.Title.Trim();
                                break;
                            }

                        case ETitleAuthorDescriptionMode.Author:
                            {
                                output = this.musicTitle.Author.Trim();
                                
                                if (output.Length > 0)
                                    output = ((this.byTranslation == null) ? "by" : this.byTranslation.ToString()) + " " + output;
                                
                                break;
                            }

                        case ETitleAuthorDescriptionMode.Description:
                            {
                                output = this.musicTitle.Description.Trim();
                                break;
                            }
                    }
                
                if (output == null)
                    output = string.Empty;

                return output;
            }
        }

        /// <summary>
        /// Cuts a window of up to titleAuthorDescriptionCharacterLimit characters starting at the
        /// scroll offset. For example, 20 characters at offset 2 with limit 18 leave exactly 18, so
        /// Substring(2) returns the rest. An offset at or past the end yields an empty string.
        /// </summary>
        private string RenderedTitleAuthorDescription
        {
            get 
            {
                string output = null;
                
                var titleAuthorDescription = this.TitleAuthorDescription;
                var startIndex = (this.titleAuthorDescriptionScrollOffset < 0) ? 0 : this.titleAuthorDescriptionScrollOffset;
                var length = titleAuthorDescription.Length - startIndex;
                
                if (length > 0)
                {
                    if (length > this.titleAuthorDescriptionCharacterLimit)
                        output = titleAuthorDescription.Substring(startIndex, (int)this.titleAuthorDescriptionCharacterLimit);
                    else
                        output = titleAuthorDescription.Substring(startIndex);
                }
                else
                    output = string.Empty;
               
                if (output == null)
                    output = string.Empty;
                
                return output;
            }
        }

        /// <summary>
        /// Chooses the delay for the next step: the scroll time while characters remain beyond
        /// offset plus limit, and the change time once the rest fits.
        /// </summary>
        private float TitleAuthorDescriptionTime
        {
            get
            {
                var titleAuthorDescription = this.TitleAuthorDescription;
                return (titleAuthorDescription == null) ? this.titleAuthorDescriptionChangeTime : (titleAuthorDescription.Length > this.titleAuthorDescriptionScrollOffset + this.titleAuthorDescriptionCharacterLimit) ? this.titleAuthorDescriptionScrollTime : this.titleAuthorDescriptionChangeTime;
            }
        }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Renders the label right away using the current mode and offset, which are not reset
        /// here.
        /// </summary>
        public void FillValues (MusicTitleData musicTitle)
        {
            this.musicTitle = musicTitle;
            
            if (this.musicTitle != null && this.titleAuthorText != null)
                this.titleAuthorText.text = this.RenderedTitleAuthorDescription;
        }

        /// <summary>
        /// Stops playback if this row's clip is the one AudioManager holds; otherwise unmutes when
        /// needed and starts this title.
        /// </summary>
        public void PlayStop ()
        {
            if (this.musicTitle != null)
            {
                if (this.musicTitle.AudioClip != null && this.musicTitle.AudioClip == AudioManager.MusicAudioClip)
                    AudioManager.StopMusic();
                else
                {
                    // Starting playback also lifts a mute. DisableAudio is cleared in the save
                    // game when one exists, AudioManager is unmuted either way, and the change is
                    // logged and saved, as AudioToggleControllerScript.Toggle does when unmuting.
                    if (AudioManager.IsMuted)
                    {
                        var saveGame = Game.GetSaveGameData<SaveGameData>();
                        
                        if (saveGame != null)
                            saveGame.DisableAudio = false;
                        
                        AudioManager.IsMuted = false;
                        
                        GameManager.AnalyticsEvent("unmuteAudio");
                        
                        Game.Save();
                    }
                    
                    AudioManager.PlayMusic(this.musicTitle);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rounds samples to whole seconds and formats them as minutes:seconds with two-digit
        /// seconds; for example, 5733000 samples at 44100 Hz are 130 s, shown as "2:10".
        /// </summary>
        private static string GetMusicTime (int timeSamples, int frequency)
        {
            var time = Mathf.RoundToInt((float)timeSamples / frequency);

            var minutes = time / 60;

            return minutes + ":" + (time % 60).ToString("D2");
        }

        #endregion

        #region Public Methods

        public void UpdateVisuals()
        {
            if (this.musicTitle != null)
            {
                // Cleared for the whole refresh so the slider write below does not seek, and
                // restored at the end.
                this.enableSkipEvent = false;
                
                if (this.musicTitle.AudioClip != null && this.musicTitle.AudioClip == AudioManager.MusicAudioClip)
                {
                    var titleAuthorDescription = this.TitleAuthorDescription;
                    this.titleAuthorDescriptionElapsedTime += Time.deltaTime;
                    
                    // Consumes the accumulated time in steps, so a long frame can advance several
                    // scroll or mode steps at once. The step length is re-read on each pass
                    // because it depends on the offset and mode.
                    while (this.titleAuthorDescriptionElapsedTime >= this.TitleAuthorDescriptionTime)
                    {
                        this.titleAuthorDescriptionElapsedTime -= this.TitleAuthorDescriptionTime;

                        // The text still extends past the window, so shift it one character left.
                        if (titleAuthorDescription.Length > this.titleAuthorDescriptionScrollOffset + this.titleAuthorDescriptionCharacterLimit)
                        {
                            ++this.titleAuthorDescriptionScrollOffset;
                            
                            this.lastRenderedTitleAuthorDescription = this.RenderedTitleAuthorDescription;
                        }
                        else
                        {
                            // The whole text has been shown, so restart at offset 0 and move to
                            // the next mode in the cycle Title, Author, Description, skipping
                            // modes whose text is empty; if both other modes are empty, the
                            // current one stays.
                            this.titleAuthorDescriptionScrollOffset = 0;

                            switch (this.titleAuthorDescriptionMode)
                            {
                                case ETitleAuthorDescriptionMode.Title:
                                {
                                    this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Author;
    
                                    if (this.TitleAuthorDescription.Length <= 0)
                                    {
                                        this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Description;

                                        if (this.TitleAuthorDescription.Length <= 0)
                                            this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Title;
                                    }

                                    break;
                                }

                                case ETitleAuthorDescriptionMode.Author:
                                {
                                    this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Description;

                                    if (this.TitleAuthorDescription.Length <= 0)
                                    {
                                        this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Title;

                                        if (this.TitleAuthorDescription.Length <= 0)
                                            this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Author;
                                    }
                                    
                                    break;
                                }

                                case ETitleAuthorDescriptionMode.Description:
                                {
                                    this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Title;

                                    if (this.TitleAuthorDescription.Length <= 0)
                                    {
                                        this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Author;

                                        if (this.TitleAuthorDescription.Length <= 0)
                                            this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Description;
                                    }
                                    
                                    break;
                                }
                            }

                            // Refreshes the local copy so the next pass measures the new mode's
                            // text.
                            titleAuthorDescription = this.TitleAuthorDescription;
                            this.lastRenderedTitleAuthorDescription = this.RenderedTitleAuthorDescription;
                        }
                    }

                    if (this.lastRenderedTitleAuthorDescription == null)
                        this.lastRenderedTitleAuthorDescription = this.RenderedTitleAuthorDescription;
                    
                    if (this.playStopButtonImage != null)
                        this.playStopButtonImage.sprite = AudioManager.IsPlayingMusic ? this.stopSprite : this.playSprite;
                    
                    // Maps the playback fraction onto the slider range; for example, half the
                    // samples on a 0-1 slider gives 0.5.
                    if (this.musicTimeSlider != null)
                        this.musicTimeSlider.value = ((float)AudioManager.MusicTimeSamples / AudioManager.MusicAudioClipSamples) * (this.musicTimeSlider.maxValue - this.musicTimeSlider.minValue) + this.musicTimeSlider.minValue;

                    if (this.titleAuthorText != null)
                        this.titleAuthorText.text = this.lastRenderedTitleAuthorDescription;
                    
                    if (this.musicTimeText != null)
                        this.musicTimeText.text = GetMusicTime((int)((long)AudioManager.MusicTimeSamples * this.musicTitle.AudioClip.samples / AudioManager.MusicAudioClipSamples), AudioManager.MusicFrequency) + " / " + GetMusicTime((this.musicTitle.AudioClip == null) ? 0 : this.musicTitle.AudioClip.samples, AudioManager.MusicFrequency);
                }
                else
                {
                    // This row is not playing, so reset to the unscrolled Title view, but only
                    // when something differs, so an idle row is not re-rendered every frame.
                    if (this.lastRenderedTitleAuthorDescription == null || this.titleAuthorDescriptionScrollOffset != 0 || this.titleAuthorDescriptionMode != ETitleAuthorDescriptionMode.Title)
                    {
                        this.titleAuthorDescriptionScrollOffset = -1;
                        this.titleAuthorDescriptionMode = ETitleAuthorDescriptionMode.Title;
                        this.lastRenderedTitleAuthorDescription = this.RenderedTitleAuthorDescription;
                    }
                    
                    this.titleAuthorDescriptionElapsedTime = 0;
                    
                    if (this.lastRenderedTitleAuthorDescription == null)
                        this.lastRenderedTitleAuthorDescription = this.RenderedTitleAuthorDescription;
                    
                    if (this.playStopButtonImage != null)
                        this.playStopButtonImage.sprite = this.playSprite;
                    
                    // Writes only when the slider is above zero, so an idle slider is not set on
                    // every frame.
                    if (this.musicTimeSlider != null && this.musicTimeSlider.value > 0)
                        this.musicTimeSlider.value = this.musicTimeSlider.minValue;
                    
                    if (this.titleAuthorText != null)
                        this.titleAuthorText.text = this.lastRenderedTitleAuthorDescription;
                    
                    if (this.musicTimeText != null)
                        this.musicTimeText.text = "0:00 / " + GetMusicTime((this.musicTitle.AudioClip == null) ? 0 : this.musicTitle.AudioClip.samples, AudioManager.MusicFrequency);
                }

                this.enableSkipEvent = true;
            }
        }

        #endregion
    }
}

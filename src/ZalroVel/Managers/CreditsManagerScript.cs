/*
 * Plays a credits sequence as a timed state machine driven by Update, then loads the main menu
 * scene. For each credits entry it puts a panel under this RectTransform, adds an animated title,
 * adds one text line per tick, fades the panel out, then destroys it and moves to the next entry.
 * Each state waits its own delay, taken from the per-state times and measured in unscaled time.
 * Any key press loads the main menu at once.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using ZalroVel.Data;

using Utils;

namespace ZalroVel.Managers
{
	[RequireComponent(typeof(RectTransform))]
	public class CreditsManagerScript : MonoBehaviour
	{
		[SerializeField]
		private CreditsTimeData[] creditsTimes;
		
		[SerializeField]
		private GameObject creditsTitleTextAsset;

		[SerializeField]
		private GameObject creditsTextAsset;

		[SerializeField]
		private GameObject creditsPanelAsset;

		[SerializeField]
		private CreditsData[] credits;

		private float[] updateTimes;

		private RectTransform rectTransform;
		private RectTransform textPanelRectTransform;

		private Animator textPanelAnimator;

		private float elapsedTime;

		private ECreditsState creditsState;
		private uint currentCreditsIndex;
		private uint currentCreditsTextIndex;

		private CreditsTimeData[] CreditsTimes
		{
			get
			{
				if( creditsTimes == null )
				{
					creditsTimes = new CreditsTimeData[0];
				}

				return creditsTimes;
			}
		}

		private CreditsData[] Credits
		{
			get
			{
				if( credits == null )
				{
					credits = new CreditsData[0];
				}

				return credits;
			}
		}

		/// <summary>
		/// Built on first use as an array indexed by each state's integer value, so every
		/// configured state must be below the number of states. A state with no entry gets 0 and
		/// advances on the next tick, and a later duplicate entry overrides an earlier one.
		/// </summary>
		private float UpdateTime
		{
			get
			{
				if( updateTimes == null )
				{
					updateTimes = new float[Enum.GetValues( typeof( ECreditsState ) ).Length];

					foreach( var setting in CreditsTimes )
					{
						updateTimes[(int)setting.CreditsState] = setting.Time;
					}
				}

				return updateTimes[(int)creditsState];
			}
		}

		private void SpawnAnimatedTextObject( GameObject asset, string text, string animation )
		{
			if( asset != null && text != null && textPanelRectTransform != null )
			{
				var gameObject = Instantiate( asset );

				if( gameObject != null )
				{
					var rectTransform = gameObject.GetComponent<RectTransform>();
					var animator = gameObject.GetComponent<Animator>();
					var textComponent = gameObject.GetComponent<Text>();
					
					if( rectTransform != null && animator != null && textComponent != null )
					{
						rectTransform.SetParent( textPanelRectTransform, false );

						animator.Play( animation );

						textComponent.text = text;
					}
				}
			}
		}

		private void SpawnCreditsText()
		{
			var credit = Credits[currentCreditsIndex];

			// A null entry, or one whose texts are all shown, goes straight to ClearArea.
			if( credit != null && currentCreditsTextIndex < credit.Texts.Length )
			{
				var lineText = new StringBuilder();

				// Each line gets one leading newline per earlier line, so its text is pushed down
				// by that many rows; the line at index 2 gets two.
				for( var i = 0u; i != currentCreditsTextIndex; ++i )
				{
					lineText.Append( Environment.NewLine );
				}

				lineText.Append( Credits[currentCreditsIndex].Texts[currentCreditsTextIndex] );

				// Even indices fade in from the left and odd ones from the right, so index 0 uses
				// FadeInLeft and index 1 uses FadeInRight.
				SpawnAnimatedTextObject( creditsTextAsset, lineText.ToString(), currentCreditsTextIndex % 2 == 0 ? "FadeInLeft" : "FadeInRight" );


				++currentCreditsTextIndex;

				if( currentCreditsTextIndex >= credit.Texts.Length )
				{
					creditsState = ECreditsState.ClearArea;
				}
			}
			else
			{
				creditsState = ECreditsState.ClearArea;
			}
		}

		private void Start()
		{
			rectTransform = GetComponent<RectTransform>();
		}

		private void Update()
		{
			if( rectTransform != null && creditsPanelAsset != null )
			{
				elapsedTime += Time.unscaledDeltaTime;

				// A long frame or zero-delay states can run several transitions in a single
				// Update.
				while( elapsedTime >= UpdateTime && currentCreditsIndex < Credits.Length )
				{
					if( creditsPanelAsset == null )
					{
						break;
					}

					// Only the spent delay is subtracted, so leftover time carries into the next
					// state.
					elapsedTime -= UpdateTime;

					switch( creditsState )
					{
						case ECreditsState.Start:
							var gameObject = Instantiate( creditsPanelAsset );

							if( gameObject != null )
							{
								textPanelRectTransform = gameObject.GetComponent<RectTransform>();
								textPanelAnimator = gameObject.GetComponent<Animator>();

								if( textPanelRectTransform != null && textPanelAnimator != null )
								{
									textPanelRectTransform.SetParent( rectTransform, false );

									SpawnAnimatedTextObject(
										creditsTitleTextAsset,
										Credits[currentCreditsIndex]?.Title,
										"FadeInTop" );
								}
								else
								{
									// With the asset cleared, the loop breaks and Update skips the
									// sequence on later frames.
									creditsPanelAsset = null;
								}
							}
							else
							{
								creditsPanelAsset = null;
							}

							currentCreditsTextIndex = 0;

							creditsState = ECreditsState.Texts;
							break;

						case ECreditsState.Texts:
							SpawnCreditsText();
							break;

						case ECreditsState.ClearArea:
							if( textPanelAnimator != null )
							{
								textPanelAnimator.Play( "FadeOut" );
								// Cleared so FadeOut is played only once per panel.
								textPanelAnimator = null;
							}

							creditsState = ECreditsState.End;
							break;

						case ECreditsState.End:
							if( textPanelRectTransform != null )
							{
								if( textPanelRectTransform.gameObject != null )
								{
									Destroy( textPanelRectTransform.gameObject );
								}

								textPanelRectTransform = null;
							}

							// Moving past the last entry ends the loop and lets the check below
							// load the main menu.
							++currentCreditsIndex;

							creditsState = ECreditsState.Start;
							break;
					}
				}

				if( currentCreditsIndex >= Credits.Length )
				{
					SceneLoaderManager.LoadScene( "MainMenuScene" );
				}
			}

			if( Input.anyKeyDown )
			{
				SceneLoaderManager.LoadScene( "MainMenuScene" );
			}
		}
	}
}

/*
 * Turns pointer drags into a two-dimensional scroll offset, measured in game-field units, and then
 * animates it in one of two ways: snapping to fixed steps, or coasting with decaying speed.
 * PressThisScroller records where the drag started. ReleaseThisScroller picks the step to settle
 * on, or the fling speed. Update reads that shared state each frame: it follows the pointer while
 * pressed, and otherwise runs the snap or coast until Moving clears. The offset also decides which
 * child items are active and, for the level map, the menu's world state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
	public class Scroller : MonoBehaviour
	{
		const float OptimizationBufferForItems = 1;
		public enum TypeOfScroller { Default, LevelWorlds, Palettes, TopSkins, BottomSkins };

		public TypeOfScroller ScrollerType;
		public int GuiLayer;

		[SerializeField]
		bool UseSpritePosition = true;
		[SerializeField]
		bool UseSpriteSize = true;

		/// <summary>
		/// Offset in game-field units: a drag of one full GameFieldSize in pixels moves it by 1.
		/// </summary>
		public Vector2 CurrentScrollPosition;
		/// <summary>
		/// Hard clamp applied only while the pointer is held; in free mode these are also the walls
		/// that coasting stops at.
		/// </summary>
		public Vector2 MinScrollPosition, MaxScrollPosition;
		/// <summary>
		/// Without FreeScroll these are the snap points. With FreeScroll, a two-entry array acts as
		/// the lower and upper bounds the offset springs back to when dragged past them, and the
		/// first entry is expected to be the smaller.
		/// </summary>
		public float[] ScrollStepsX;
		public float[] ScrollStepsY;

		public bool GameFieldShift = false;
		public float XByGameField, YByGameField, XSizeByGameField, YSizeByGameField;
		public float XByWidth, XByHeight, YByWidth, YByHeight, XSizeByWidth, XSizeByHeight, YSizeByWidth, YSizeByHeight;

		/// <summary>
		/// Both thresholds are fractions of the game-field size. For example, on a 1000-pixel field
		/// a 35-pixel drag releases the held button, and 100 pixels are needed before a release
		/// advances to another step.
		/// </summary>
		public float MinChangeForScrollStepByGameField = .1f;
		public float MinChangeReleaseButtonsByGameField = .035f;
		public float AutoScrollSpeed = 5;
		public float FreeScrollSlowingSpeed = 5;
		public bool FreeScroll = true;
		public bool Moving = false;
		public Vector2 CurrentFreeScrollingSpeed = Vector2.zero;

		/// <summary>
		/// Every scroller registers here in Awake; destroyed entries are pruned lazily by
		/// CheckForScrollerCollisions.
		/// </summary>
		public static List<Scroller> AllScrollers = new List<Scroller>();

		public static  Scroller CurrentPressedScroller = null;
		/// <summary>
		/// Index into ScrollStepsX or ScrollStepsY of the step the snap heads for; it is set on
		/// release and, in free mode, each frame from the side the offset overshot.
		/// </summary>
		public int CurrentBestStep = 0;

		/// <summary>
		/// Drag bookkeeping: the pointer and offset at press time, the pixel delta of the latest
		/// dragged frame, and the offset at the start of the latest Update, which
		/// ReleaseThisScroller turns into a fling speed.
		/// </summary>
		Vector2 TapScreenPositionOnStart, ScrollPositionOnStart, LastScrollTapPositionChange, LastScrollPosition;

		[HideInInspector]
		public SpriteGameRenderer ScriptSpriteGameRenderer = null;

		[HideInInspector]
		public bool IsPressed = false;

		GameObject _gameObject = null;
		Transform _transform = null;

		/// <summary>
		/// Registering here is what lets CheckForScrollerCollisions find this scroller.
		/// </summary>
		void Awake()
		{
			this._gameObject = this.gameObject;
			this._transform = this.transform;
			ScriptSpriteGameRenderer = this.gameObject.GetComponent<SpriteGameRenderer>();
			AllScrollers.Add(this);
			Moving = false;
		}
		void Update()
		{
			#region Scroll moving

			// Recorded before any change this frame, so ReleaseThisScroller can turn the last
			// frame's movement into a speed.
			LastScrollPosition = CurrentScrollPosition;

			if (IsPressed)
			{
				Vector2 tap = Input.mousePosition;
				LastScrollTapPositionChange = tap - TapScreenPositionOnStart;
				// The offset is rebuilt from the press-time values rather than accumulated, so
				// rounding does not drift; for example, start 0 and a pointer moved -250 px on a
				// 1000 px field gives -0.25.
				CurrentScrollPosition = ScrollPositionOnStart + (tap - TapScreenPositionOnStart) / GameScreen.GameFieldSize();

				// Once the drag passes the release threshold on either axis, the button currently
				// held is released, so a drag that started on a button stops holding it.
				if (Mathf.Abs(LastScrollTapPositionChange.x / GameScreen.GameFieldSize()) >= MinChangeReleaseButtonsByGameField || Mathf.Abs(LastScrollTapPositionChange.y / GameScreen.GameFieldSize()) >= MinChangeReleaseButtonsByGameField)
					if (GameButton.CurrentPressedButton != null)
						GameButton.CurrentPressedButton.ReleaseThisButton(true, false);

				// Clamping uses MinScrollPosition and MaxScrollPosition, not the step arrays, so a
				// free-mode drag can still pass the step bounds and spring back after release.
				bool fitLimits = false;
				float xPos = CurrentScrollPosition.x;
				float yPos = CurrentScrollPosition.y;

				if (xPos > MaxScrollPosition.x) 
				{
					xPos = MaxScrollPosition.x;
					fitLimits = true;
				}
				if (xPos < MinScrollPosition.x)
				{
					xPos = MinScrollPosition.x;
					fitLimits = true;
				}
				if (yPos > MaxScrollPosition.y)
				{
					yPos = MaxScrollPosition.y;
					fitLimits = true;
				}
				if (yPos < MinScrollPosition.y)
				{
					yPos = MinScrollPosition.y;
					fitLimits = true;
				}

				if (fitLimits == true)
					CurrentScrollPosition = new Vector2 (xPos, yPos);
			}
			else if (Moving)
			{
				// Only one of three branches runs: snap along X, snap along Y, or coast, and X
				// wins when both axes qualify. autoMove marks a frame that still moved toward a
				// step; stopMove marks one with nothing left to do.
				bool autoMove = false, stopMove = false;
				// Snapping applies to any stepped scroller, and to a free scroller only while its
				// offset lies outside the two-entry bounds.
				if ((!FreeScroll && ScrollStepsX.Length > 0) || (FreeScroll && ScrollStepsX.Length == 2 && (CurrentScrollPosition.x < ScrollStepsX[0] || CurrentScrollPosition.x > ScrollStepsX[1])))
				{
					if (FreeScroll == true)
						CurrentBestStep = CurrentScrollPosition.x < ScrollStepsX[0] ? 0 : 1;

					//move to the closest position
					float targetStep = ScrollStepsX[CurrentBestStep];
					// Exponential approach: each frame closes AutoScrollSpeed * deltaTime of the
					// remaining gap. For example, target 1, position 0, speed 5 and a 0.02 s frame
					// give 0.1, then 0.19 on the next frame.
					float newChange = (targetStep - CurrentScrollPosition.x) * AutoScrollSpeed * Time.deltaTime;
					float newPosition = CurrentScrollPosition.x + newChange;
					// If the next position would cross the target or no longer move (Sign of zero
					// is 1), it snaps exactly onto the step instead of overshooting; once there,
					// the move stops.
					if (newPosition != CurrentScrollPosition.x && Mathf.Sign(newPosition - targetStep) * Mathf.Sign(CurrentScrollPosition.x - targetStep) > 0)
					{
						CurrentScrollPosition = new Vector2(newPosition, CurrentScrollPosition.y);
						autoMove = true;
					}
					else
					{
						// Moving ends only on the frame after the offset already sits exactly on
						// the step, so the world and visibility updates below still run once with
						// the snapped value.
						stopMove = CurrentScrollPosition.x == targetStep;
						CurrentScrollPosition = new Vector2(targetStep, CurrentScrollPosition.y);
					}
				}
				else if ((!FreeScroll && ScrollStepsY.Length > 0) || (FreeScroll && ScrollStepsY.Length == 2 && (CurrentScrollPosition.y < ScrollStepsY[0] || CurrentScrollPosition.y > ScrollStepsY[1])))
				{
					if (FreeScroll == true)
						CurrentBestStep = CurrentScrollPosition.y < ScrollStepsY[0] ? 0 : 1;

					//move to the closest position
					float targetStep = ScrollStepsY[CurrentBestStep];
					float newChange = (targetStep - CurrentScrollPosition.y) * AutoScrollSpeed * Time.deltaTime;
					float newPosition = CurrentScrollPosition.y + newChange;
					// Same snap as the X branch, applied along Y.
					if (newPosition != CurrentScrollPosition.y && Mathf.Sign(newPosition - targetStep) * Mathf.Sign(CurrentScrollPosition.y - targetStep) > 0)
					{
						CurrentScrollPosition = new Vector2(CurrentScrollPosition.x, newPosition);
						autoMove = true;
					}
					else
					{
						stopMove = CurrentScrollPosition.y == targetStep;
						CurrentScrollPosition = new Vector2(CurrentScrollPosition.x, targetStep);
					}
				}
				else if (FreeScroll == true)
				{
					// Coasting: speed loses FreeScrollSlowingSpeed * deltaTime of itself each
					// frame (5 * 0.02 removes 10 percent) and is zeroed below 0.0001, so the coast
					// ends.
					if (CurrentFreeScrollingSpeed.magnitude != 0)
					{
						CurrentFreeScrollingSpeed -= CurrentFreeScrollingSpeed * FreeScrollSlowingSpeed * Time.deltaTime;
						if (CurrentFreeScrollingSpeed.magnitude <= .0001f)
							CurrentFreeScrollingSpeed = Vector2.zero;
					}
					if (CurrentFreeScrollingSpeed.x != 0 || CurrentFreeScrollingSpeed.y != 0)
					{
						CurrentScrollPosition += CurrentFreeScrollingSpeed * Time.deltaTime;

						// Only the axis that still has speed is checked against the walls, X
						// first; hitting a wall stops coasting and also sets the other coordinate
						// of the offset to zero.
						if (CurrentFreeScrollingSpeed.x != 0)
						{
							if (CurrentScrollPosition.x <= MinScrollPosition.x) 
							{
								CurrentScrollPosition = new Vector2(MinScrollPosition.x, 0);
								CurrentFreeScrollingSpeed = Vector2.zero;
								stopMove = true;
							}
							else if (CurrentScrollPosition.x >= MaxScrollPosition.x) 
							{
								CurrentScrollPosition = new Vector2(MaxScrollPosition.x, 0);
								CurrentFreeScrollingSpeed = Vector2.zero;
								stopMove = true;
							}
						}
						else if (CurrentFreeScrollingSpeed.y != 0)
						{
							if (CurrentScrollPosition.y <= MinScrollPosition.y) 
							{
								CurrentScrollPosition = new Vector2(0, MinScrollPosition.y);
								CurrentFreeScrollingSpeed = Vector2.zero;
								stopMove = true;
							}
							else if (CurrentScrollPosition.y >= MaxScrollPosition.y) 
							{
								CurrentScrollPosition = new Vector2(0, MaxScrollPosition.y);
								CurrentFreeScrollingSpeed = Vector2.zero;
								stopMove = true;
							}
						}
					}
					else
						stopMove = true;
				}

				if (stopMove == true && autoMove == false)
					Moving = false;
			}
			#endregion

			#region Changing saving variables
			// While the level map moves, its X offset is published to MainMenu every frame, so the
			// world display follows both the drag and the snap.
			if (ScrollerType == TypeOfScroller.LevelWorlds && Moving == true)
			{
				MainMenu.LevelMapScrollerPosition = CurrentScrollPosition.x;
				MainMenu.ChangeWorldsVisibility();
				MainMenu.ChangeCurrentWorldInScroller();
			} 
			#endregion

			#region Items' optimization
			// Children are shown or hidden only when the offset may have changed or the screen was
			// resized.
			if (Moving == true || GameGui.ScreenResolutionChangedInLastUpdate == true)
				ChangeScreenVisibilityForAllElements();
			#endregion
		}

		/// <summary>
		/// Ignored while already pressed, so a second press does not reset the drag origin; setting
		/// Moving lets Update keep animating after release.
		/// </summary>
		public void PressThisScroller()
		{
			Vector2 tap = Input.mousePosition;

			if (IsPressed == false)
			{
				CurrentPressedScroller = this;
				IsPressed = true;

				TapScreenPositionOnStart = tap;
				ScrollPositionOnStart = CurrentScrollPosition;
				Moving = true;
			}
		}
		/// <summary>
		/// Chooses where the scroller settles. CurrentBestStep keeps its previous value unless the
		/// drag was long enough, so a short drag snaps back to its starting step; the level map
		/// starts instead from the player's current world.
		/// </summary>
		public void ReleaseThisScroller()
		{
			if (CurrentPressedScroller == this)
				CurrentPressedScroller = null;

			IsPressed = false;

			if (ScrollerType == TypeOfScroller.LevelWorlds)
				CurrentBestStep = Main.PlayerState.CurrentWorld;

			// Same condition Update uses for snapping, so the release and the following frames
			// agree on whether a snap happens.
			if ((!FreeScroll && ScrollStepsX.Length > 0) || (FreeScroll && ScrollStepsX.Length == 2 && (CurrentScrollPosition.x < ScrollStepsX[0] || CurrentScrollPosition.x > ScrollStepsX[1])))
			{
				if (LastScrollTapPositionChange.x != 0)
				{
					//move forward or backward depending on the movement of tap
					float bestStep = LastScrollTapPositionChange.x < 0 ? float.NegativeInfinity : float.PositiveInfinity;
					// Below the step threshold, CurrentBestStep is left unchanged.
					if (Mathf.Abs(LastScrollTapPositionChange.x / GameScreen.GameFieldSize()) >= MinChangeForScrollStepByGameField)
					{
						// Picks the nearest step beyond the current offset in the drag direction;
						// dragging left lowers the offset, so it looks below it. Example: steps 0,
						// -1, -2 and offset -0.3 after a leftward drag give -1, index 1.
						if (!FreeScroll) //find the closest small step
						{
							for (int i = 0; i < ScrollStepsX.Length; i++)
							{
								float thisStep = ScrollStepsX[i];
								if (LastScrollTapPositionChange.x < 0) //If moving left
								{
									if (thisStep < CurrentScrollPosition.x && thisStep > bestStep)
									{
										bestStep = thisStep;
										CurrentBestStep = i;
									}
								}
								else //if moving right
								{
									if (thisStep > CurrentScrollPosition.x && thisStep < bestStep)
									{
										bestStep = thisStep;
										CurrentBestStep = i;
									}
								}
							}
							// With no step further on, as at the end of the list, it falls back to
							// the nearest step on the other side, including one equal to the
							// offset.
							if (float.IsInfinity(bestStep)) //if we didn't find anything, that means that we need to find the closest position
							{
								bestStep = LastScrollTapPositionChange.x >= 0 ? float.NegativeInfinity : float.PositiveInfinity;
								for (int i = 0; i < ScrollStepsX.Length; i++)
								{
									float thisStep = ScrollStepsX[i];
									if (LastScrollTapPositionChange.x < 0) //If moving left
									{
										if (thisStep >= CurrentScrollPosition.x && thisStep < bestStep)
										{
											bestStep = thisStep;
											CurrentBestStep = i;
										}
									}
									else //if moving right
									{
										if (thisStep <= CurrentScrollPosition.x && thisStep > bestStep)
										{
											bestStep = thisStep;
											CurrentBestStep = i;
										}
									}
								}
							}
						}
						else
							CurrentBestStep = CurrentScrollPosition.x < ScrollStepsX[0] ? 0 : 1;
					}
					// The chosen index becomes the player's current world, which is where the next
					// release starts from.
					if (ScrollerType == TypeOfScroller.LevelWorlds)
						Main.PlayerState.CurrentWorld = CurrentBestStep;
				}
			}
			else if ((!FreeScroll && ScrollStepsY.Length > 0) || (FreeScroll && ScrollStepsY.Length == 2 && (CurrentScrollPosition.y < ScrollStepsY[0] || CurrentScrollPosition.y > ScrollStepsY[1])))
			{
				// Vertical counterpart of the X logic; a downward drag looks for the nearest step
				// below the offset.
				if (LastScrollTapPositionChange.y != 0)
				{
					//move forward or backward depending on the movement of tap
					float bestStep = LastScrollTapPositionChange.y < 0 ? float.NegativeInfinity : float.PositiveInfinity;
					if (Mathf.Abs(LastScrollTapPositionChange.y / GameScreen.GameFieldSize()) >= MinChangeForScrollStepByGameField)
					{
						if (!FreeScroll) //find the closest small step
						{
							for (int i = 0; i < ScrollStepsY.Length; i++)
							{
								float thisStep = ScrollStepsY[i];
								if (LastScrollTapPositionChange.y < 0) //If moving bottom
								{
									if (thisStep < CurrentScrollPosition.y && thisStep > bestStep)
									{
										bestStep = thisStep;
										CurrentBestStep = i;
									}
								}
								else //if moving top
								{
									if (thisStep > CurrentScrollPosition.y && thisStep < bestStep)
									{
										bestStep = thisStep;
										CurrentBestStep = i;
									}
								}
							}
							if (float.IsInfinity(bestStep)) //if we didn't find anything, that means that we need to find the closest position
							{
								bestStep = LastScrollTapPositionChange.y >= 0 ? float.NegativeInfinity : float.PositiveInfinity;
								for (int i = 0; i < ScrollStepsY.Length; i++)
								{
									float thisStep = ScrollStepsY[i];
									if (LastScrollTapPositionChange.y < 0) //If moving bottom
									{
										if (thisStep >= CurrentScrollPosition.y && thisStep < bestStep)
										{
											bestStep = thisStep;
											CurrentBestStep = i;
										}
									}
									else //if moving top
									{
										if (thisStep <= CurrentScrollPosition.y && thisStep > bestStep)
										{
											bestStep = thisStep;
											CurrentBestStep = i;
										}
									}
								}
							}
						}
						else
						{
							CurrentBestStep = CurrentScrollPosition.y < ScrollStepsY[0] ? 0 : 1;
						}
					}
					if (ScrollerType == TypeOfScroller.LevelWorlds)
						Main.PlayerState.CurrentWorld = CurrentBestStep;
				}
			}

			// Fling speed is the offset change during the latest Update divided by that frame's
			// time, in game-field units per second; for example, a 0.02 change in a 0.02 s frame
			// gives 1. Update's coast branch then decays it.
			if (FreeScroll == true)
			{
				CurrentFreeScrollingSpeed = (CurrentScrollPosition - LastScrollPosition) / Time.deltaTime;
			}
		}

		/// <summary>
		/// Hit test of a world-space tap against a box, limited to scrollers on the current GUI
		/// layer or above and active in the hierarchy. The box centre sums this scroller's position
		/// terms and, with UseSpritePosition, its renderer's own and inherited terms; each is
		/// scaled by field size, screen width or screen height (XByGameField 0.5 on a 1000 px field
		/// adds 500 px).
		/// </summary>
		public bool CheckForCollision(Vector2 tapWorldPosition)
		{
			if (GuiLayer >= GameGui.CurrentGuiLayer && _gameObject.activeInHierarchy) 
			{
				float xByGameField = XByGameField + (UseSpritePosition == true ? ScriptSpriteGameRenderer.XByGameField + ScriptSpriteGameRenderer.ParentsXByGameField() : 0);
				float yByGameField = YByGameField + (UseSpritePosition == true ? ScriptSpriteGameRenderer.YByGameField + ScriptSpriteGameRenderer.ParentsYByGameField() : 0);
				float xByWidth = XByWidth + (UseSpritePosition == true ? ScriptSpriteGameRenderer.XByWidth + ScriptSpriteGameRenderer.ParentsXByWidth() : 0);
				float xByHeight = XByHeight + (UseSpritePosition == true ? ScriptSpriteGameRenderer.XByHeight + ScriptSpriteGameRenderer.ParentsXByHeight() : 0);
				float yByWidth = YByWidth + (UseSpritePosition == true ? ScriptSpriteGameRenderer.YByWidth + ScriptSpriteGameRenderer.ParentsYByWidth() : 0);
				float yByHeight = YByHeight + (UseSpritePosition == true ? ScriptSpriteGameRenderer.YByHeight + ScriptSpriteGameRenderer.ParentsYByHeight() : 0);

				float gameFieldSize = GameScreen.GameFieldSize();

				//find sprite position and size
				Vector2 position = Camera.main.ScreenToWorldPoint(new Vector3(xByGameField * gameFieldSize + xByWidth * GameScreen.Width() + xByHeight * GameScreen.Height() + (GameFieldShift || ScriptSpriteGameRenderer.GameFieldShift ? GameScreen.GameFieldCenter(ScriptSpriteGameRenderer.IgnoreXGameFieldShift, ScriptSpriteGameRenderer.IgnoreYGameFieldShift).x : 0) + GameScreen.ScreenShift().x, 
					yByGameField * gameFieldSize + yByWidth * GameScreen.Width() + yByHeight * GameScreen.Height() + (GameFieldShift || ScriptSpriteGameRenderer.GameFieldShift ? GameScreen.GameFieldCenter(ScriptSpriteGameRenderer.IgnoreXGameFieldShift, ScriptSpriteGameRenderer.IgnoreYGameFieldShift).y : 0) + GameScreen.ScreenShift().y));
				Vector2 pos = new Vector3(position.x, position.y);
				// Size comes from the sprite's real bounds when the renderer is real-sized,
				// otherwise from the renderer's size terms; both are scaled by SizeMultiplier and
				// added to this scroller's own size terms.
				Vector3 textureSize = UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == true && ScriptSpriteGameRenderer._sprite != null ? ScriptSpriteGameRenderer._sprite.CurrentSprite.GetBounds().size : Vector3.zero;

				// Subtracting the world point of the screen origin turns the converted pixel size
				// into a world-space extent rather than a position.
				position = Camera.main.ScreenToWorldPoint(new Vector2(textureSize.x * gameFieldSize * ScriptSpriteGameRenderer.SizeMultiplier, textureSize.y * gameFieldSize * ScriptSpriteGameRenderer.SizeMultiplier)
					+ new Vector2((XSizeByGameField + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.XSizeByGameField * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * gameFieldSize + (XSizeByWidth + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.XSizeByWidth * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * GameScreen.Width() + (XSizeByHeight + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.XSizeByHeight * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * GameScreen.Height(),
					(YSizeByGameField + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.YSizeByGameField * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * gameFieldSize + (YSizeByWidth + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.YSizeByWidth * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * GameScreen.Width() + (YSizeByHeight + (UseSpriteSize == true && ScriptSpriteGameRenderer.RealSizedTexture == false ? ScriptSpriteGameRenderer.YSizeByHeight * ScriptSpriteGameRenderer.SizeMultiplier : 0)) * GameScreen.Height())) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
				Vector2 size = new Vector2(position.x, position.y);

				// Edges are inclusive, so a tap exactly on the border counts as a hit.
				float leftBorder = pos.x - size.x * .5f, rightBorder = pos.x + size.x * .5f, bottomBorder = pos.y - size.y * .5f, topBorder = pos.y + size.y * .5f;
				if (tapWorldPosition.x >= leftBorder && tapWorldPosition.x <= rightBorder && tapWorldPosition.y >= bottomBorder && tapWorldPosition.y <= topBorder)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Returns the first registered scroller the tap hits, in registration order, or null when
		/// none is hit.
		/// </summary>
		public static Scroller CheckForScrollerCollisions(Vector2 tapWorldPosition)
		{
			for (int i = 0; i < AllScrollers.Count; i++)
			{
				Scroller thisScroller = AllScrollers[i];
				if (thisScroller != null)
				{
					if (thisScroller.CheckForCollision(tapWorldPosition) == true)
						return thisScroller;
				}
				else
				{
					// Destroyed scrollers compare equal to null in Unity. Removing one shifts the
					// list, so the index steps back to avoid skipping the next entry.
					AllScrollers.Remove(AllScrollers[i]);
					i--;
				}
			}
			return null;
		}

		/// <summary>
		/// Only clamps free scrollers, and only to the first two entries of each step array;
		/// stepped scrollers are left untouched.
		/// </summary>
		public void FitLimits()
		{
			if (FreeScroll == true)
			{
				if (ScrollStepsX.Length >= 2)
				{
					if (CurrentScrollPosition.x < ScrollStepsX[0])
						CurrentScrollPosition.x = ScrollStepsX[0];
					else if (CurrentScrollPosition.x > ScrollStepsX[1])
						CurrentScrollPosition.x = ScrollStepsX[1];
				}
				if (ScrollStepsY.Length >= 2)
				{
					if (CurrentScrollPosition.y < ScrollStepsY[0])
						CurrentScrollPosition.y = ScrollStepsY[0];
					else if (CurrentScrollPosition.y > ScrollStepsY[1])
						CurrentScrollPosition.y = ScrollStepsY[1];
				}
			}
		}

		/// <summary>
		/// Positions the scroller each time it becomes active: default scrollers return to zero,
		/// and item scrollers centre on one item.
		/// </summary>
		void OnEnable()
		{
			if (ScrollerType == TypeOfScroller.Default)
				ResetScrolling();
			else if (ScrollerType == TypeOfScroller.Palettes)
			{
				CurrentFreeScrollingSpeed = new Vector2(0, 0);

				// The target is the child named after the numeric id of the first newly available
				// palette, or of the current palette when none is new; if no child has that name,
				// the offset stays as it was.
				Transform scrollItem = Main.PlayerState.AvailableNewPalettes.Count > 0 ? _transform.Find(((int)Main.PlayerState.AvailableNewPalettes[0]).ToString()) : _transform.Find(((int)Main.PlayerState.CurrentPalette).ToString());
				if (scrollItem != null)
				{
					// Chosen so that the item's offset plus the scroll lands at 0.1125, then
					// clamped to the two-entry bounds; for example, an item at 0.5 gives -0.3875.
					float step = .1125f - scrollItem.GetComponent<SpriteGameRenderer>().XByGameField;

					if (step < ScrollStepsX[0])
						step = ScrollStepsX[0];
					if (step > ScrollStepsX[1])
						step = ScrollStepsX[1];

					CurrentScrollPosition = new Vector2(step, 0);
				}
			}
			else if (ScrollerType == TypeOfScroller.TopSkins)
			{
				CurrentFreeScrollingSpeed = new Vector2(0, 0);

				// Same positioning for top skins, falling back to the current skin of the selected
				// monster colour when no new skin exists.
				Transform scrollItem = Main.PlayerState.AvailableNewTopSkins.Count > 0 ? _transform.Find(((int)Main.PlayerState.AvailableNewTopSkins[0]).ToString()) : _transform.Find(((int)Main.PlayerState.CurrentTopSkins[(int)MainMenu.SelectedMonsterColorForSkins]).ToString());
				if (scrollItem != null)
				{
					float step = .1125f - scrollItem.GetComponent<SpriteGameRenderer>().XByGameField;

					if (step < ScrollStepsX[0])
						step = ScrollStepsX[0];
					if (step > ScrollStepsX[1])
						step = ScrollStepsX[1];

					CurrentScrollPosition = new Vector2(step, 0);
				}
			}
			else if (ScrollerType == TypeOfScroller.BottomSkins)
			{
				CurrentFreeScrollingSpeed = new Vector2(0, 0);

				// Same positioning for bottom skins, with the same fallback to the selected
				// colour's current skin.
				Transform scrollItem = Main.PlayerState.AvailableNewBottomSkins.Count > 0 ? _transform.Find(((int)Main.PlayerState.AvailableNewBottomSkins[0]).ToString()) : _transform.Find(((int)Main.PlayerState.CurrentBottomSkins[(int)MainMenu.SelectedMonsterColorForSkins]).ToString());
				if (scrollItem != null)
				{
					float step = .1125f - scrollItem.GetComponent<SpriteGameRenderer>().XByGameField;

					if (step < ScrollStepsX[0])
						step = ScrollStepsX[0];
					if (step > ScrollStepsX[1])
						step = ScrollStepsX[1];

					CurrentScrollPosition = new Vector2(step, 0);
				}
			}
			// Runs for every type, so item visibility matches the new offset before the first
			// Update.
			ChangeScreenVisibilityForAllElements();
		}
		public void ResetScrolling()
		{
			CurrentFreeScrollingSpeed = new Vector2(0, 0);

			CurrentScrollPosition = new Vector2(0, 0);
		}

		/// <summary>
		/// For the three item types, each child is active only while its shifted X lies between
		/// -0.44 and 0.22 plus a margin: the larger border over field size in landscape, or 1 in
		/// portrait. For example, an item at 0.3 with offset -0.5 sits at -0.2 and stays active.
		/// Every child needs a SpriteGameRenderer.
		/// </summary>
		public void ChangeScreenVisibilityForAllElements()
		{
			if (ScrollerType == TypeOfScroller.Palettes || ScrollerType == TypeOfScroller.TopSkins || ScrollerType == TypeOfScroller.BottomSkins)
			{
				foreach (Transform item in _transform)
				{
					SpriteGameRenderer itemGameRenderer = item.GetComponent<SpriteGameRenderer>();
					item.gameObject.SetActive(itemGameRenderer.XByGameField + CurrentScrollPosition.x >= -.44f && itemGameRenderer.XByGameField + CurrentScrollPosition.x <= .22f + (GameScreen.Width() >= GameScreen.Height() ? (float)GameScreen.GameFieldLargerBorder() / GameScreen.GameFieldSize() : 1));
				}
			}
		}
	}
}

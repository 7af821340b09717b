/*
 * Lays out and colours one tk2d sprite or TextMesh from resolution-independent fields, and lets
 * child objects with the same component build on its offsets. Position is the sum of this object's
 * offsets and those of the linked chain of parent renderers, plus button press shifts and scroll
 * positions. Each offset is measured in game-field units, screen widths and screen heights, and is
 * converted to world space through the main camera. Colour comes from a palette lookup that is
 * cached and redone only when the palette, the colour list or the foil tick calls for it. Awake
 * caches components and the parent link, Start finds the button and scroller, and Update runs the
 * animation, then layout, colour and blinking.
 */
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// With this attribute, Update, OnEnable and Awake also run in the editor, so layout and colour
    /// follow inspector edits without entering play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class SpriteGameRenderer : MonoBehaviour
    {
        /// <summary>
        /// Chooses what Animation drives. SpikeResizeFromNothing changes SizeMultiplier and FadeIn
        /// changes alpha; with None, PlayAnimation logs an error instead of starting.
        /// </summary>
        public enum AnimationTypes
        {
            None,
            SpikeResizeFromNothing,
            FadeIn,
            FadeOut
        }
        /// <summary>
        /// Palette colour slots. Index 0 is the normal colour, and index 1 is used while the
        /// attached GameButton is pressed; an empty array leaves the colour untouched.
        /// </summary>
        public ColorPalettes.ColorTypes[] ColorTypes;
        public bool RealSizedTexture = true;
        public bool GameFieldShift = true;
        /// <summary>
        /// When set, ChangeEverything and ChangeSizeAndPosition do nothing for this object, so it
        /// only contributes its offsets to child renderers.
        /// </summary>
        public bool JustParent = false;
        public bool IgnoreXGameFieldShift = false;
        public bool IgnoreYGameFieldShift = false;
        public bool DontChangePosition = false;
        public bool IsButtonShadow = false;
        public bool ScaleText = false;
        public bool BlinkingTransparencyOn = false;
        public float BlinkingTransparencyMin = 0f;
        public float BlinkingTransparencyMax = 1f;
        public float BlinkingTransparencyPeriod = 2f;
        public float SizeMultiplier = 1f;
        public float XByGameField;
        public float YByGameField;
        public float XSizeByGameField;
        public float YSizeByGameField;
        public float XByWidth;
        public float XByHeight;
        public float YByWidth;
        public float YByHeight;
        public float XSizeByWidth;
        public float XSizeByHeight;
        public float YSizeByWidth;
        public float YSizeByHeight;
        [HideInInspector]
        public ColorPalettes.PaletteTypes? SpecialPalette;
        [HideInInspector]
        public Color MainColor;
        [SerializeField]
        private ColorPalettes.PaletteTypes _currentColorPalette;
        /// <summary>
        /// Copy of ColorTypes from the last colour update, kept so that edits to the slots can be
        /// detected. It starts empty and is resized to match ColorTypes when a colour is applied.
        /// </summary>
        private ColorPalettes.ColorTypes[] _currentColorType = new ColorPalettes.ColorTypes[0];
        [HideInInspector]
        public GameButton ScriptGameButton;
        [HideInInspector]
        public Scroller ScriptScroller;
        [HideInInspector]
        public bool IsTextShadow;
        [HideInInspector]
        public bool TextShadowEnabled;
        private Transform _transform;
        [HideInInspector]
        public tk2dSprite _sprite;
        private tk2dClippedSprite _clippedSprite;
        private tk2dTiledSprite _tiledSprite;
        private tk2dSlicedSprite _slicedSprite;
        private TextMesh _textMesh;
        private TextMesh _textShadowMesh;
        /// <summary>
        /// The SpriteGameRenderer on the direct parent, or null. Every Parents* sum walks this
        /// link, and it is refreshed only by ChangeParent and UpdateScriptParent.
        /// </summary>
        SpriteGameRenderer _parentSpriteGameRendererScript = null;
        public SpriteGameRenderer.AnimationTypes AnimationType;
        /// <summary>
        /// Time points in seconds. The last entry is the end of the animation, and for
        /// SpikeResizeFromNothing entry 0 is the peak.
        /// </summary>
        public float[] AnimationSteps;
        public float[] AnimationSize;
        public float[] AnimationTransparency;
        /// <summary>
        /// Set by PlayAnimation and cleared by Animation once the elapsed time reaches the last
        /// step.
        /// </summary>
        private bool isAnimated;
        private float currentAnimation;

        private void Awake()
        {
            _transform = this.transform;
            _sprite = this.gameObject.GetComponent<tk2dSprite>();
            _clippedSprite = this.gameObject.GetComponent<tk2dClippedSprite>();
            _tiledSprite = this.gameObject.GetComponent<tk2dTiledSprite>();
            _slicedSprite = this.gameObject.GetComponent<tk2dSlicedSprite>();
            _textMesh = this.gameObject.GetComponent<TextMesh>();
            // A shadow child is looked for by name in this order: TextShadow, Shadow, then this
            // object's name plus Shadow. The first match wins.
            if (_transform.Find("TextShadow") != null)
            {
                _textShadowMesh = _transform.Find("TextShadow").GetComponent<TextMesh>();
            }
            else if (_transform.Find("Shadow") != null)
            {
                _textShadowMesh = _transform.Find("Shadow").GetComponent<TextMesh>();
            }
            else if (_transform.Find(_transform.name + "Shadow") != null)
            {
                _textShadowMesh = _transform.Find(_transform.name + "Shadow").GetComponent<TextMesh>();
            }
            // Reparents to the same parent only so that the parent renderer link gets filled in.
            ChangeParent(this.transform.parent);
            SetPaletteColorIfAvailable();
        }

        private void SetPaletteColorIfAvailable()
        {
            // Example: with ColorTypes of length 2 and a pressed button, slot 1 is applied. With
            // length 1, slot 0 is applied even while pressed. In Awake, ScriptGameButton is set
            // only if it was serialized, because Start is what looks it up.
            if (ScriptGameButton != null && ScriptGameButton.IsPressed && ColorTypes.Length > 1)
            {
                UpdateSpritePaletteColor(ColorTypes[1]);
            }
            else
            {
                if (ColorTypes.Length > 0)
                {
                    UpdateSpritePaletteColor(ColorTypes[0]);
                }
            }
        }

        private void Start()
        {
            ScriptGameButton = this.gameObject.GetComponent<GameButton>();
            ScriptScroller = this.gameObject.GetComponent<Scroller>();
            // Forcing the palette here applies the pressed colour now that ScriptGameButton is
            // known.
            ChangeEverything(true);
        }

        public void ChangeEverything(bool forceChangePalette)
        {
            if (!JustParent)
            {
                ChangeSizeAndPosition();
                bool needToChangePalette = false;
                // Detects per-slot edits to ColorTypes made since the last colour update by
                // comparing against the cached copy.
                for (int i = 0; i < ColorTypes.Length; i++)
                {
                    if (_currentColorType[i] != ColorTypes[i])
                    {
                        needToChangePalette = true;
                    }
                }
                // Refreshes when forced, when the effective palette changed, when a slot changed,
                // or when the palette is foil-animated. In that last case a special palette
                // refreshes every frame, while the global palette refreshes only on frames where
                // GameGui.FoilColorTickIsNow is true.
                if (forceChangePalette || _currentColorPalette != (SpecialPalette ?? GameGui.CurrentPalette) || needToChangePalette || (ColorPalettes.PaletteFoilAnimated(SpecialPalette ?? GameGui.CurrentPalette) && (SpecialPalette != null || GameGui.FoilColorTickIsNow)))
                {
                    SetPaletteColorIfAvailable();
                }
                // Blinking overwrites alpha every frame after any colour change, so it takes
                // precedence over FadeIn for the same frame.
                if (BlinkingTransparencyOn)
                {
                    UpdateSpriteTransparency(TransparencyOverTimeFormula());
                }
            }
        }

        private void Update()
        {
            // The animation runs first, so a SizeMultiplier changed this frame is used by the
            // layout pass in ChangeEverything.
            Animation();
            ChangeEverything(false);
            EditorAdditionalCheck();
        }

        private void OnEnable()
        {
            ChangeEverything(true);
        }

        private void EditorAdditionalCheck()
        {
            // In the editor the object can be dragged to a new parent without ChangeParent being
            // called, so the parent link is re-read whenever the transform reports a change.
            if (Platform.InEditMode() && transform.hasChanged == true)
            {
                UpdateScriptParent();
            }
        }

        /// <summary>
        /// Advances the elapsed time, clamps it at the last step and applies the value for that
        /// time. The frame that finishes the animation therefore lands exactly on the final size or
        /// alpha.
        /// </summary>
        private void Animation()
        {
            if (isAnimated)
            {
                float animationStepsEnd = AnimationSteps[AnimationSteps.Length - 1];
                currentAnimation += UnityEngine.Time.deltaTime;
                if (currentAnimation >= animationStepsEnd)
                {
                    isAnimated = false;
                    currentAnimation = animationStepsEnd;
                }
                if (AnimationType == AnimationTypes.SpikeResizeFromNothing)
                {
                    // Piecewise linear: AnimationSize[0] to [1] up to the peak time, then [1] to
                    // [2] until the end. Example: steps {0.2, 0.5} and sizes {0, 1.2, 1}. At 0.1 s
                    // this gives 0.6, at 0.35 s 1.2 − 0.2·0.5 = 1.1, and at the end 1.
                    float animationStepsMiddle = AnimationSteps[0];
                    if (currentAnimation <= animationStepsMiddle)
                    {
                        SizeMultiplier = AnimationSize[0] + ((AnimationSize[1] - AnimationSize[0]) * (currentAnimation / animationStepsMiddle));
                    }
                    else
                    {
                        SizeMultiplier = AnimationSize[1] + ((AnimationSize[2] - AnimationSize[1]) * ((currentAnimation - animationStepsMiddle) / (animationStepsEnd - animationStepsMiddle)));
                    }
                }
                else if (AnimationType == AnimationTypes.FadeIn)
                {
                    // Linear from AnimationTransparency[0] at time 0 to [1] at the last step.
                    // Example: {0, 1} with an end of 0.5 s gives alpha 0.4 at 0.2 s.
                    UpdateSpriteTransparency(AnimationTransparency[0] + ((AnimationTransparency[1] - AnimationTransparency[0]) * (currentAnimation / animationStepsEnd)));
                }
            }
        }

        /// <summary>
        /// Applies the palette colour for colorType to the first component found in the order
        /// sprite, clipped, sliced, tiled, text, keeping that component's current alpha. It also
        /// records the palette and colour slots used, so ChangeEverything can skip the lookup next
        /// frame.
        /// </summary>
        public void UpdateSpritePaletteColor(ColorPalettes.ColorTypes colorType)
        {
            _currentColorPalette = SpecialPalette ?? GameGui.CurrentPalette;
            if (_currentColorType.Length != ColorTypes.Length)
            {
                _currentColorType = new ColorPalettes.ColorTypes[ColorTypes.Length];
            }
            for (int i = 0; i < ColorTypes.Length; i++)
            {
                _currentColorType[i] = ColorTypes[i];
            }
            // The third argument is 1 for the global palette and 5 when SpecialPalette is set.
            MainColor = ColorPalettes.GetColor(colorType, _currentColorPalette, SpecialPalette == null ? 1: 5);
            if (_sprite != null)
            {
                // In the editor the colour is first set to black and then to MainColor, and both
                // writes keep the existing alpha.
                if (Platform.InEditMode())
                {
                    _sprite.color = RgbColor.AddTransparencyToColor(Color.black, _sprite.color.a);
                }
                _sprite.color = RgbColor.AddTransparencyToColor(MainColor, _sprite.color.a);
            }
            else if (_clippedSprite != null)
            {
                if (Platform.InEditMode())
                {
                    _clippedSprite.color = RgbColor.AddTransparencyToColor(Color.black, _clippedSprite.color.a);
                }
                _clippedSprite.color = RgbColor.AddTransparencyToColor(MainColor, _clippedSprite.color.a);
            }
            else if (_slicedSprite != null)
            {
                if (Platform.InEditMode())
                {
                    _slicedSprite.color = RgbColor.AddTransparencyToColor(Color.black, _slicedSprite.color.a);
                }
                _slicedSprite.color = RgbColor.AddTransparencyToColor(MainColor, _slicedSprite.color.a);
            }
            else if (_tiledSprite != null)
            {
                if (Platform.InEditMode())
                {
                    _tiledSprite.color = RgbColor.AddTransparencyToColor(Color.black, _tiledSprite.color.a);
                }
                _tiledSprite.color = RgbColor.AddTransparencyToColor(MainColor, _tiledSprite.color.a);
            }
            else if (_textMesh != null)
            {
                if (Platform.InEditMode())
                {
                    _textMesh.color = RgbColor.AddTransparencyToColor(Color.black, _textMesh.color.a);
                }
                _textMesh.color = RgbColor.AddTransparencyToColor(MainColor, _textMesh.color.a);
            }
        }

        /// <summary>
        /// Sine blink between the min and max alpha with the given period. Example: min 0.2, max 1,
        /// period 2. At time 0 this gives 0.6, at 0.5 s 1.0, and at 1.5 s 0.2.
        /// </summary>
        private float TransparencyOverTimeFormula()
        {
            return BlinkingTransparencyMin + ((BlinkingTransparencyMax - BlinkingTransparencyMin) * ((Mathf.Sin(GameTime.TimeForTimeDependantFunctions * 2 * Mathf.PI / BlinkingTransparencyPeriod) * 0.5f) + 0.5f));
        }
        /// <summary>
        /// Changes only alpha, on the same single component that UpdateSpritePaletteColor would
        /// colour, so RGB from the palette is kept.
        /// </summary>
        public void UpdateSpriteTransparency(float transparency)
        {
            if (_sprite != null)
            {
                _sprite.color = RgbColor.AddTransparencyToColor(_sprite.color, transparency);
            }
            else if (_clippedSprite != null)
            {
                _clippedSprite.color = RgbColor.AddTransparencyToColor(_clippedSprite.color, transparency);
            }
            else if (_slicedSprite != null)
            {
                _slicedSprite.color = RgbColor.AddTransparencyToColor(_slicedSprite.color, transparency);
            }
            else if (_tiledSprite != null)
            {
                _tiledSprite.color = RgbColor.AddTransparencyToColor(_tiledSprite.color, transparency);
            }
            else if (_textMesh != null)
            {
                _textMesh.color = RgbColor.AddTransparencyToColor(_textMesh.color, transparency);
            }
        }

        public void ChangeSizeAndPosition()
        {
            if (!JustParent)
            {
                // The button press shift moves the object itself; the same kind of shift from
                // ancestors comes in through ParentsXByGameField.
                float totalXByGameField = XByGameField + ParentsXByGameField() + (ScriptGameButton != null ? ScriptGameButton.CurrentPressShift.x : 0);
                float totalYByGameField = YByGameField + ParentsYByGameField() + (ScriptGameButton != null ? ScriptGameButton.CurrentPressShift.y : 0);
                // Position offsets in screen fractions, this object's plus its ancestors'. Size
                // code further down reads the XSizeBy fields through this.
                float totalXByWidth = this.XByWidth + ParentsXByWidth();
                float totalXByHeight = this.XByHeight + ParentsXByHeight();
                float totalYByWidth = this.YByWidth + ParentsYByWidth();
                float totalYByHeight = this.YByHeight + ParentsYByHeight();
                // Size of one game-field unit in screen pixels, used to turn the ByGameField
                // fields into pixels.
                float units = GameScreen.GameFieldSize();
                Vector2 newSize;
                Vector2 shift = GameScreen.ScreenShift();
                if (GameFieldShift)
                {
                    shift += GameScreen.GameFieldCenter(this.IgnoreXGameFieldShift, this.IgnoreYGameFieldShift);
                }
                if (_sprite != null)
                {
                    if (!DontChangePosition)
                    {
                        // Screen-pixel position is the sum of each offset times its base, plus the
                        // shift, then converted to world space. Example: units 100, game-field
                        // offset 2, XByWidth 0.5 with a width of 800, and shift 50 give 200 + 400
                        // + 50 = 650 px. Z is kept from the transform.
                        newSize = Camera.main.ScreenToWorldPoint(new Vector3(totalXByGameField * units + totalXByWidth * GameScreen.Width() + totalXByHeight * GameScreen.Height() + shift.x,
                            totalYByGameField * units + totalYByWidth * GameScreen.Width() + totalYByHeight * GameScreen.Height() + shift.y));
                        _transform.position = new Vector3(newSize.x, newSize.y, _transform.position.z);
                    }
                    if (RealSizedTexture)
                    {
                        // World-space size of one game-field unit, found as the difference of two
                        // projected screen points so that the camera position cancels out.
                        newSize = (Camera.main.ScreenToWorldPoint(new Vector3(units, units)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                    }
                    else
                    {
                        // The target pixel size from the size fields is divided by the sprite's
                        // bounds before projecting, so the resulting scale depends on the sprite's
                        // own size.
                        newSize = (Camera.main.ScreenToWorldPoint(new Vector3((this.XSizeByGameField * units + this.XSizeByWidth * GameScreen.Width() + this.XSizeByHeight * GameScreen.Height()) / _sprite.CurrentSprite.GetBounds().size.x,
                            (this.YSizeByGameField * units + this.YSizeByWidth * GameScreen.Width() + this.YSizeByHeight * GameScreen.Height()) / _sprite.CurrentSprite.GetBounds().size.y)) -
                            Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                    }
                    _sprite.scale = new Vector3(newSize.x * SizeMultiplier, newSize.y * SizeMultiplier, 1);
                }
                else if (_clippedSprite != null)
                {
                    if (!DontChangePosition)
                    {
                        newSize = Camera.main.ScreenToWorldPoint(new Vector3(totalXByGameField * units + totalXByWidth * GameScreen.Width() + totalXByHeight * GameScreen.Height() + shift.x,
                            totalYByGameField * units + totalYByWidth * GameScreen.Width() + totalYByHeight * GameScreen.Height() + shift.y));
                        _transform.position = new Vector3(newSize.x, newSize.y, _transform.position.z);
                    }
                    if (RealSizedTexture)
                    {
                        newSize = (Camera.main.ScreenToWorldPoint(new Vector3(units, units)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                    }
                    else
                    {
                        newSize = (Camera.main.ScreenToWorldPoint(new Vector3((this.XSizeByGameField * units + this.XSizeByWidth * GameScreen.Width() + this.XSizeByHeight * GameScreen.Height()) / _clippedSprite.CurrentSprite.GetBounds().size.x,
                            (this.YSizeByGameField * units + this.YSizeByWidth * GameScreen.Width() + this.YSizeByHeight * GameScreen.Height()) / _clippedSprite.CurrentSprite.GetBounds().size.y)) -
                            Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                    }
                    _clippedSprite.scale = new Vector3(newSize.x * SizeMultiplier, newSize.y * SizeMultiplier, 1);
                }
                else if (_slicedSprite != null)
                {
                    if (!DontChangePosition)
                    {
                        newSize = Camera.main.ScreenToWorldPoint(new Vector3(totalXByGameField * units + totalXByWidth * GameScreen.Width() + totalXByHeight * GameScreen.Height() + shift.x,
                            totalYByGameField * units + totalYByWidth * GameScreen.Width() + totalYByHeight * GameScreen.Height() + shift.y));
                        _transform.position = new Vector3(newSize.x, newSize.y, _transform.position.z);
                    }
                    // A sliced sprite keeps a scale of one game-field unit and is sized through
                    // dimensions instead. Example: XSizeByGameField 1.5 gives 1.5·200 = 300.
                    // XSizeByWidth 0.5 with a width of 800 and units 100 gives 0.5·8·200 = 800.
                    newSize = (Camera.main.ScreenToWorldPoint(new Vector3(units, units)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                    _slicedSprite.scale = new Vector3(newSize.x, newSize.y, 1);
                    _slicedSprite.dimensions = new Vector2((this.XSizeByGameField + this.XSizeByWidth * (GameScreen.Width() / units) + this.XSizeByHeight * (GameScreen.Height() / units)) * 200 * SizeMultiplier,
                        (this.YSizeByGameField + this.YSizeByWidth * (GameScreen.Width() / units) + this.YSizeByHeight * (GameScreen.Height() / units)) * 200 * SizeMultiplier);
                }
                else if (_tiledSprite != null)
                {
                }
                else if (_textMesh != null)
                {
                    if (!DontChangePosition)
                    {
                        newSize = Camera.main.ScreenToWorldPoint(new Vector3(totalXByGameField * units + totalXByWidth * GameScreen.Width() + totalXByHeight * GameScreen.Height() + shift.x,
                            totalYByGameField * units + totalYByWidth * GameScreen.Width() + totalYByHeight * GameScreen.Height() + shift.y));
                        _transform.position = new Vector3(newSize.x, newSize.y, _transform.position.z);
                    }
                    if (!IsTextShadow)
                    {
                        if (!ScaleText)
                        {
                            // Fixed text scale that follows the game-field size. Example: units
                            // 100 and SizeMultiplier 1 give 0.5.
                            _transform.localScale = new Vector3(units / 200f * SizeMultiplier, units / 200f * SizeMultiplier, _transform.localScale.z);
                        }
                        else
                        {
                            newSize = (Camera.main.ScreenToWorldPoint(new Vector3(this.XSizeByGameField * units + this.XSizeByWidth * GameScreen.Width() + this.XSizeByHeight * GameScreen.Height(),
                                this.YSizeByGameField * units + this.YSizeByWidth * GameScreen.Width() + this.YSizeByHeight * GameScreen.Height())) -
                                Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)));
                            _transform.localScale = new Vector3(newSize.x * SizeMultiplier * _textMesh.characterSize * 5000, newSize.y * SizeMultiplier * _textMesh.characterSize * 5000, 1);
                        }
                    }
                    else
                    {
                        // A shadow keeps unit local scale, so it inherits the scale of the text it
                        // is parented to.
                        _transform.localScale = new Vector3(1, 1, 1);
                    }
                    // After layout, the shadow's text, character size and line spacing are brought
                    // in line with this mesh.
                    UpdateTextShadow();
                }
                if (Platform.InEditMode())
                {
                    // In the editor the colour is reapplied on every layout pass, so palette edits
                    // show without play mode.
                    SetPaletteColorIfAvailable();
                }
            }
        }

        public void PlayAnimation()
        {
            if (AnimationType != AnimationTypes.None)
            {
                isAnimated = true;
                currentAnimation = 0;
                // Applies the first frame immediately. Time has already advanced by one deltaTime
                // at that point, so the first value is not exactly the start value.
                Animation();
            }
            else
            {
                DebugGame.LogError("No special animation attached for " + _transform.name + "!");
            }
        }

        public void ToggleTextShadow(bool turnOn)
        {
            TextShadowEnabled = turnOn;
            if (TextShadowEnabled)
            {
                // Loads the shadow prefab and parents it through ChangeParent, so its renderer
                // adds this object's offsets to its own.
                GameObject shadow = Instantiate(UnityEngine.Resources.Load("Texts/TextShadow")) as GameObject;
                shadow.GetComponent<SpriteGameRenderer>().ChangeParent(this._transform);
                shadow.transform.localPosition = new Vector3(shadow.transform.position.x, shadow.transform.position.y, 0.25f);
                // This name is the first one that RepairTextShadow and removal look for.
                shadow.name = _transform.name + "Shadow";
                _textShadowMesh = shadow.GetComponent<TextMesh>();
                // Copies layout and font settings so the shadow text lines up with this mesh;
                // afterwards UpdateTextShadow keeps only text, size and spacing in sync.
                _textShadowMesh.offsetZ = _textMesh.offsetZ;
                _textShadowMesh.characterSize = _textMesh.characterSize;
                _textShadowMesh.lineSpacing = _textMesh.lineSpacing;
                _textShadowMesh.anchor = _textMesh.anchor;
                _textShadowMesh.alignment = _textMesh.alignment;
                _textShadowMesh.tabSize = _textMesh.tabSize;
                _textShadowMesh.fontSize = _textMesh.fontSize;
                _textShadowMesh.fontStyle = _textMesh.fontStyle;
                _textShadowMesh.richText = _textMesh.richText;
                _textShadowMesh.font = _textMesh.font;
                shadow.GetComponent<SpriteGameRenderer>().GameFieldShift = this.GameFieldShift;
                shadow.GetComponent<SpriteGameRenderer>().IgnoreXGameFieldShift = this.IgnoreXGameFieldShift;
                shadow.GetComponent<SpriteGameRenderer>().IgnoreYGameFieldShift = this.IgnoreYGameFieldShift;
                UpdateTextShadow();
            }
            else
            {
                // Removes only the first shadow found, trying name plus Shadow, then TextShadow,
                // then Shadow.
                if (_transform.Find(_transform.name + "Shadow") != null)
                {
                    DestroyImmediate(_transform.Find(_transform.name + "Shadow").gameObject);
                }
                else if (_transform.Find("TextShadow") != null)
                {
                    DestroyImmediate(_transform.Find("TextShadow").gameObject);
                }
                else if (_transform.Find("Shadow") != null)
                {
                    DestroyImmediate(_transform.Find("Shadow").gameObject);
                }
            }
        }

        /// <summary>
        /// Re-finds the shadow mesh after the object was copied or reloaded while the shadow is on,
        /// and removes any leftover shadow child while it is off.
        /// </summary>
        public void RepairTextShadow()
        {
            if (TextShadowEnabled)
            {
                if (_transform.Find(_transform.name + "Shadow") != null)
                {
                    _textShadowMesh = _transform.Find(_transform.name + "Shadow").GetComponent<TextMesh>();
                }
                else if (_transform.Find("TextShadow") != null)
                {
                    _textShadowMesh = _transform.Find("TextShadow").GetComponent<TextMesh>();
                }
                else if (_transform.Find("Shadow") != null)
                {
                    _textShadowMesh = _transform.Find("Shadow").GetComponent<TextMesh>();
                }
            }
            else
            {
                ToggleTextShadow(false);
            }
        }

        /// <summary>
        /// Each step writes only when the value differs, and each does nothing if no shadow mesh is
        /// known.
        /// </summary>
        private void UpdateTextShadow()
        {
            UpdateTextShadowText();
            UpdateTextShadowSize();
            UpdateTextShadowLineSpacing();
        }

        private void UpdateTextShadowText()
        {
            if (_textShadowMesh != null && _textShadowMesh.text != _textMesh.text)
            {
                _textShadowMesh.text = _textMesh.text;
            }
        }

        private void UpdateTextShadowSize()
        {
            if (_textShadowMesh != null && _textShadowMesh.characterSize != _textMesh.characterSize)
            {
                _textShadowMesh.characterSize = _textMesh.characterSize;
            }
        }

        private void UpdateTextShadowLineSpacing()
        {
            if (_textShadowMesh != null && _textShadowMesh.lineSpacing != _textMesh.lineSpacing)
            {
                _textShadowMesh.lineSpacing = _textMesh.lineSpacing;
            }
        }

        /// <summary>
        /// Recursive sum up the parent chain, stopping at the first ancestor without a renderer.
        /// Each level adds the parent's offset, the parent's scroll position, and the parent's
        /// button press shift unless the caller is a button shadow. Example: parent 0.1 and
        /// grandparent 0.2, with no buttons or scrollers, gives 0.3.
        /// </summary>
        public float ParentsXByGameField()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.XByGameField + _parentSpriteGameRendererScript.ParentsXByGameField() +
                (!IsButtonShadow && _parentSpriteGameRendererScript.ScriptGameButton != null ? _parentSpriteGameRendererScript.ScriptGameButton.CurrentPressShift.x : 0) +
                (_parentSpriteGameRendererScript.ScriptScroller != null ? _parentSpriteGameRendererScript.ScriptScroller.CurrentScrollPosition.x : 0);
        }

        public float ParentsYByGameField()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.YByGameField + _parentSpriteGameRendererScript.ParentsYByGameField() +
                (!IsButtonShadow && _parentSpriteGameRendererScript.ScriptGameButton != null ? _parentSpriteGameRendererScript.ScriptGameButton.CurrentPressShift.y : 0) +
                (_parentSpriteGameRendererScript.ScriptScroller != null ? _parentSpriteGameRendererScript.ScriptScroller.CurrentScrollPosition.y : 0);
        }

        /// <summary>
        /// Same recursion as ParentsXByGameField, but it adds only the stored offsets, with no
        /// press shift or scroll.
        /// </summary>
        public float ParentsXByWidth()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.XByWidth + _parentSpriteGameRendererScript.ParentsXByWidth();
        }

        public float ParentsXByHeight()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.XByHeight + _parentSpriteGameRendererScript.ParentsXByHeight();
        }

        public float ParentsYByWidth()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.YByWidth + _parentSpriteGameRendererScript.ParentsYByWidth();
        }

        public float ParentsYByHeight()
        {
            if (_parentSpriteGameRendererScript == null)
            {
                return 0;
            }
            return _parentSpriteGameRendererScript.YByHeight + _parentSpriteGameRendererScript.ParentsYByHeight();
        }

        /// <summary>
        /// Caches the transform if Awake has not run yet, for example when OnValidate or another
        /// object calls this first. It then reparents and links the parent's renderer, or sets the
        /// link to null when there is no parent or the parent has none.
        /// </summary>
        public void ChangeParent(Transform newParent)
        {
            if (_transform == null)
            {
                _transform = this.transform;
            }
            _transform.parent = newParent;
            if (newParent != null)
            {
                _parentSpriteGameRendererScript = newParent.GetComponent<SpriteGameRenderer>();
            }
            else
            {
                _parentSpriteGameRendererScript = null;
            }
        }

        /// <summary>
        /// Like ChangeParent but keeps the current parent, only re-reading the renderer link.
        /// </summary>
        public void UpdateScriptParent()
        {
            if (_transform == null)
            {
                _transform = this.transform;
            }
            Transform newParent = _transform.parent;
            if (newParent != null)
            {
                _parentSpriteGameRendererScript = newParent.GetComponent<SpriteGameRenderer>();
            }
            else
            {
                _parentSpriteGameRendererScript = null;
            }
        }

        /// <summary>
        /// Runs when inspector values change. The null check on ColorTypes keeps the colour lookup
        /// from running before the array is set up.
        /// </summary>
        public void OnValidate()
        {
            if (Platform.InEditor())
            {
                ChangeParent(this.transform.parent);
                if (ColorTypes != null)
                {
                    SetPaletteColorIfAvailable();
                }
                if (ScriptGameButton != null)
                {
                    ScriptGameButton.UpdateColliderZoneAppearance();
                }
            }
        }
    }
}

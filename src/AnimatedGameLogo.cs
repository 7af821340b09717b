/*
 * Animates a logo made of two monster heads and two scrolling lines of food. StartAnimations must
 * be called first: it caches the child transforms and arms a start delay. Update waits out the
 * delay, then plays the mouth-opening animations and a sound once. After that it accelerates the
 * food lines up to a capped speed and scrolls the right items left and the left items right,
 * wrapping each by FullFoodLineLength.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class AnimatedGameLogo : MonoBehaviour
    {
        public Color DebugCustomPaletteColor = Color.clear;
        float _maxDelay;
        float _currentDelay;
        bool _animationStarted;
        bool _delayed;
        float _currentFoodSpeed;
        /// <summary>
        /// Acceleration equals the maximum speed, so the ramp from 0 to full speed takes one
        /// second.
        /// </summary>
        const float FoodSpeedAcceleration = 0.25f;
        const float MaxFoodSpeed = 0.25f;
        Transform _rightItems;
        Transform _leftItems;
        const float FullFoodLineLength = 1.25f;
        bool _hiddenRightFoodShown;
        bool _hiddenLeftFoodShown;
        
        Transform _transform;

        void Update()
        {
            if (_animationStarted)
            {
                if (_delayed)
                {
                    _currentDelay += Time.deltaTime;
                    if (_currentDelay >= _maxDelay)
                    {
                        _delayed = false;

                        Sounds.PlaySound(Sounds.Library.MonsterOpenMouth, Sounds.SoundPriority.Important);
                        _transform.Find("RightMonster/Face").GetComponent<tk2dSpriteAnimator>().Play("MonsterPinkFaceOpening");
                        _transform.Find("RightMonster/Mouth").GetComponent<tk2dSpriteAnimator>().Play("MonsterPinkMouthOpening");
                        _transform.Find("LeftMonster/Face").GetComponent<tk2dSpriteAnimator>().Play("MonsterOrangeFaceOpening");
                        _transform.Find("LeftMonster/Mouth").GetComponent<tk2dSpriteAnimator>().Play("MonsterOrangeMouthOpening");
                    }
                }

                if (!_delayed)
                {
                    // Runs only during the ramp and shifts both lines' Y from -0.2 to -0.225 as
                    // speed rises. Once the speed reaches its cap, Y stops being updated.
                    if (_currentFoodSpeed < MaxFoodSpeed)
                    {
                        _currentFoodSpeed += FoodSpeedAcceleration * Time.deltaTime;
                        if (_currentFoodSpeed > MaxFoodSpeed)
                        {
                            _currentFoodSpeed = MaxFoodSpeed;
                        }

                        // Example: at half speed, y = -0.2 - 0.025 * 0.5 = -0.2125.
                        float foodLinesY = -0.2f - 0.025f * (_currentFoodSpeed / MaxFoodSpeed);
                        _rightItems.GetComponent<SpriteGameRenderer>().YByGameField = foodLinesY;
                        _leftItems.GetComponent<SpriteGameRenderer>().YByGameField = foodLinesY;
                    }

                    float delta = _currentFoodSpeed * Time.deltaTime;
                    foreach (Transform rightItem in _rightItems)
                    {
                        var sgr = rightItem.GetComponent<SpriteGameRenderer>();
                        sgr.XByGameField -= delta;

                        // The right line occupies x in [0, 1.25). An item at -0.01 jumps to 1.24,
                        // which keeps the spacing of the loop.
                        if (sgr.XByGameField < 0)
                        {
                            sgr.XByGameField += FullFoodLineLength;

                            // The child named "1" is activated the first time it wraps, and the
                            // flag prevents repeated calls.
                            if (!_hiddenRightFoodShown && rightItem.name == "1")
                            {
                                _hiddenRightFoodShown = true;
                                rightItem.gameObject.SetActive(true);
                            }
                        }
                    }
                    foreach (Transform leftItem in _leftItems)
                    {
                        var sgr = leftItem.GetComponent<SpriteGameRenderer>();
                        sgr.XByGameField += delta;

                        // Mirror of the right line: it occupies x <= 0, so an item at 0.01 jumps
                        // to -1.24.
                        if (sgr.XByGameField > 0)
                        {
                            sgr.XByGameField -= FullFoodLineLength;

                            if (!_hiddenLeftFoodShown && leftItem.name == "1")
                            {
                                _hiddenLeftFoodShown = true;
                                leftItem.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only the first call takes effect, because _animationStarted is never reset. Until then
        /// Update does nothing and the cached transforms are null.
        /// </summary>
        public void StartAnimations(float setDelay = 0f)
        {
            if (!_animationStarted)
            {
                _maxDelay = setDelay;
                _currentDelay = 0;
                _delayed = true;
                _animationStarted = true;
                _hiddenRightFoodShown = false;
                _hiddenLeftFoodShown = false;
                _currentFoodSpeed = 0;

                _transform = transform;
                _rightItems = _transform.Find("RightItems");
                _leftItems = _transform.Find("LeftItems");
            }
        }
    }
}

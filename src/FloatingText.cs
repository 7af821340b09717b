/*
 * Shows pooled texts with a signed amount beside an anchor renderer; each text fades over one
 * second and may float up. CreateFloatingText takes the last child of Main.FloatingTextsPool, and
 * Show moves it under Main.FloatingTexts, places it and starts its timer. From then on, Update
 * runs the timer down, moves and fades the text, and ReturnToPool hides it and puts it back in the
 * pool. The pool's child count is therefore the number of free texts.
 */
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// A number that rises from a character and fades, such as "+1" for a coin. Texts are taken
    /// from Main.FloatingTextsPool and go back to it when they fade out.
    /// </summary>
    public class FloatingText : MonoBehaviour
    {
        public enum FloatingTextResource { Coins, Hearts }

        /// <summary>
        /// In seconds; the transparency passed in Update runs from 1 down to 0 over this time.
        /// </summary>
        private const float LifeTime = 1f;
        /// <summary>
        /// In game-field units per second, so a rising text climbs about 0.15 over its life.
        /// </summary>
        private const float RiseSpeed = 0.15f;

        private float _timeLeft;
        private bool _rising;
        private SpriteGameRenderer _spriteGameRenderer;
        private TextMesh _textMesh;

        private void Awake()
        {
            _spriteGameRenderer = GetComponent<SpriteGameRenderer>();
            _textMesh = GetComponent<TextMesh>();
        }

        /// <summary>
        /// Shows amount with its sign beside anchor, shifted by shift in game field units; it
        /// fades out, floating up when rising.
        /// </summary>
        public static void CreateFloatingText(bool rising, int amount, FloatingTextResource resource, SpriteGameRenderer anchor, Vector2 shift)
        {
            // An empty pool means every text is already on screen; nothing is shown.
            if (Main.FloatingTextsPool.childCount == 0)
            {
                DebugGame.LogError("No free floating texts in FloatingTextsPool", false);
                return;
            }
            // Show reparents this child out of the pool, so the next call gets a different one.
            var floatingText = Main.FloatingTextsPool.GetChild(Main.FloatingTextsPool.childCount - 1).GetComponent<FloatingText>();
            floatingText.Show(rising, amount, resource, anchor, shift);
        }

        private void Show(bool rising, int amount, FloatingTextResource resource, SpriteGameRenderer anchor, Vector2 shift)
        {
            // For example, 3 gives "+3", -2 gives "-2" and 0 gives "0".
            _textMesh.text = (amount > 0 ? "+" : "") + amount;
            _spriteGameRenderer.ColorTypes = new[] { resource == FloatingTextResource.Hearts ? ColorPalettes.ColorTypes.FloatingTextHearts : ColorPalettes.ColorTypes.GameResourceCoinsNumber };
            _spriteGameRenderer.ChangeParent(Main.FloatingTexts.transform);
            // The text is no longer under the anchor's parents, so their offset is added to the
            // anchor's own, then the shift.
            _spriteGameRenderer.XByGameField = anchor.XByGameField + anchor.ParentsXByGameField() + shift.x;
            _spriteGameRenderer.YByGameField = anchor.YByGameField + anchor.ParentsYByGameField() + shift.y;
            _timeLeft = LifeTime;
            _rising = rising;
            gameObject.SetActive(true);
            _spriteGameRenderer.ChangeEverything(true);
        }

        private void Update()
        {
            _timeLeft -= Time.deltaTime;
            if (_rising)
            {
                _spriteGameRenderer.YByGameField += RiseSpeed * Time.deltaTime;
            }
            // Abs keeps the value non-negative on the last frame, when the timer has dropped below
            // zero.
            _spriteGameRenderer.UpdateSpriteTransparency(Mathf.Abs(_timeLeft / LifeTime));
            _spriteGameRenderer.ChangeSizeAndPosition();
            if (_timeLeft <= 0)
            {
                ReturnToPool();
            }
        }

        private void ReturnToPool()
        {
            gameObject.SetActive(false);
            _spriteGameRenderer.ChangeParent(Main.FloatingTextsPool);
        }

        /// <summary>
        /// Hides every text on screen and puts it back in the pool.
        /// </summary>
        public static void ResetAllFloatingTexts()
        {
            foreach (Transform text in Main.FloatingTexts.transform)
            {
                text.GetComponent<FloatingText>().ReturnToPool();
            }
        }
    }
}

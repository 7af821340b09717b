/*
 * Moves a sprite to the mouse position each frame at the cursor layer's depth, and switches its
 * animation between pressed and default clips.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class CursorScript : MonoBehaviour {
        private Transform _transform;
        /// <summary>
        /// Static, so the static ChangeCursorIcon plays on the animator of whichever instance ran
        /// Awake last.
        /// </summary>
        static tk2dSpriteAnimator _spriteAnimator;
 
        void Awake()
        {
            _transform = transform;
            _spriteAnimator = GetComponent<tk2dSpriteAnimator>();
        }

        void Start()
        {
            ChangePosition();
            ChangeCursorIcon(false);
        }

        void Update()
        {
            ChangePosition();
        }

        void ChangePosition()
        {
            Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // Screen x and y become world coordinates, and z is replaced by Layers.ZCursor.
            _transform.position = new Vector3(cursorPosition.x, cursorPosition.y, Layers.ZCursor);
        }

        public static void ChangeCursorIcon(bool pressed)
        {
            if (CursorExists() && _spriteAnimator != null)
            {
                if (pressed)
                {
                    _spriteAnimator.Play("CursorPressed");
                }
                else
                {
                    _spriteAnimator.Play("CursorDefault");
                }
            }
        }

        public static bool CursorExists()
        {
            // The cursor counts as present only on PC builds with DebugGame.HideCursor off.
            if (Platform.PcBuild() && !DebugGame.HideCursor)
            {
                return true;
            }
            return false;
        }
    }
}

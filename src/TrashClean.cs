/*
 * Disables objects and moves them under Main.Trash, while Update destroys up to five children of
 * its own transform each frame.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class TrashClean : MonoBehaviour
    {
        private Transform _transform;
        private readonly int _destroysPerFrame = 5;

        private void Awake()
        {
            _transform = transform;
        }

        private void Update()
        {
            int destroysLeft = _destroysPerFrame;
            foreach (Transform child in _transform)
            {
                Destroy(child.gameObject);
                // Stops after five destroys, so twelve children take three frames to clear.
                if (--destroysLeft <= 0) break;
            }
        }

        public static void AddToTrash(GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.parent = Main.Trash.transform;
        }
    }
}

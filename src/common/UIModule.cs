using UnityEngine;
using UnityEngine.UI;

namespace common
{
    /// <summary>
    /// The UI canvas's size in UI units: the CanvasScaler's reference height and that height times the
    /// screen's aspect.
    /// </summary>
    public class UIModule : MonoBehaviour
    {
        public static UIModule instance;
        public float actualWidth;
        public float actualHeight;

        void Awake()
        {
            instance = this;
            actualHeight = GetComponent<CanvasScaler>().referenceResolution.y;
            actualWidth = actualHeight * Screen.width / Screen.height;
        }
    }
}

/*
 * Exposes an Inspector-assigned icon Image and Text field for a soft currency counter, read-only;
 * the object must also have a Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Common
{
    [RequireComponent(typeof(Canvas))]
    public class DorraniaSoftCurrencyCounter : MonoBehaviour
    {
        [SerializeField] private Image icon = null;
        public Image Icon
        {
            get { return this.icon; }
        }

        [SerializeField] private Text field = null;
        public Text Field
        {
            get { return this.field; }
        }
    }
}

/*
 * Chains shop windows so that buying in a child window runs a stored action. Closing a child
 * without buying also closes the windows that opened it. AddChainActionListener attaches a
 * listener to the new window and links it to the listener on the window that holds the pressed
 * button. TryProcessChainActionOnBuy runs and removes the listeners on the window that holds the
 * purchase button.
 */
using H.Framework.Windows;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Listeners
{
    [RequireComponent(typeof(Window))]
    public class ShopChainActionListener : MonoBehaviour
    {
        [HideInInspector] public UnityAction onBuyItem;
        [HideInInspector] public ShopChainActionListener parentListener;

        private void Start()
        {
            var window = GetComponent<Window>();
            window.OnWindowHide += CancelAction;
        }

        public void CancelAction()
        {
            var window = GetComponent<Window>();
            // Unsubscribing before CloseWindow keeps Hide, if it raises OnWindowHide, from
            // entering CancelAction again; the cancel then walks up through parentListener.
            window.OnWindowHide -= CancelAction;
            if(parentListener != null)
            {
                parentListener.CancelAction();
            }
            CloseWindow();
        }

        public void BoughtItem()
        {
            var window = GetComponent<Window>();
            // The hide handler is removed first, so closing after a purchase does not cancel the
            // parent windows.
            window.OnWindowHide -= CancelAction;
            
            onBuyItem?.Invoke();

            CloseWindow();
        }

        private void CloseWindow()
        {
            var window = GetComponent<Window>();
            window.Hide();
        }

        // do not use inside window, or parents be destroyed before child, in this case use listener from pressed button
        public static void AddChainActionListener(Window window, GameObject buttonObject, UnityAction action)
        {
            var listener = window.gameObject.AddComponent<ShopChainActionListener>();
            listener.onBuyItem += action;

            var parentListener = buttonObject.GetComponentInParent<ShopChainActionListener>();
            listener.parentListener = parentListener;
        }

        public static void TryProcessChainActionOnBuy(GameObject buttonObject)
        {
            var window = buttonObject.GetComponentInParent<Window>();
            var listeners = window.GetComponents<ShopChainActionListener>();

            foreach(var listener in listeners)
            {
                listener.BoughtItem();
                Destroy(listener);
            }
        }
    }
}

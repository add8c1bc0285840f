/*
 * Adds a titled action to the developer console's custom actions so it can be run from the
 * console.
 */
using H.Internal.Development;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common
{
    public class DevelopmentModule : MonoBehaviour
    {
        public void AddDevelopmentButton(string title, UnityAction action)
        {
            DeveloperConsoleController.GetInstance().customActions[title] = action;
        }
    }
}

using H.Internal.Development;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common
{
    public class DevelopmentModule : MonoBehaviour
    {
        /// <summary>A button of the developer console, running the action.</summary>
        public void AddDevelopmentButton(string title, UnityAction action)
        {
            DeveloperConsoleController.GetInstance().customActions[title] = action;
        }
    }
}

/*
 * Debug panel that shows the build date and current user id each time it is enabled and rebuilds
 * its action buttons from DeveloperConsoleController. The buttons come from a prefab: three
 * built-in actions, then every custom action registered on the controller, then Close. Update
 * shows the current time scale, which two public methods step up or down. A configs window is
 * created the first time configs are logged and reused afterwards.
 */
using System.Collections.Generic;
using H.Common;
using H.Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace H.Internal.Development
{
    public class DeveloperConsole : MonoBehaviour
    {
        [SerializeField] private Text buildDateField;
        [SerializeField] private Text uidField;
        [SerializeField] private Text timeScaleField;
        [SerializeField] private GameObject buttonPrefab;
        [SerializeField] private GameObject configsWindowPrefab;

        [SerializeField] private float timeScaleChangeValue = .1f;

        private GameObject configsWindow;
        private GameObject ConfigsWindow
        {
            get
            {
                if(configsWindow == null)
                {
                    configsWindow = Instantiate(configsWindowPrefab, transform.parent);
                }

                return configsWindow;
            }
        }

        private List<GameObject> buttons = new List<GameObject>();

        private void Awake()
        {
            if(configsWindowPrefab == null)
            {
                Debug.LogErrorFormat("{0}: Configs window prefab is null. Find \"ConfigsWindow\" in project and assign it", name);
            }
        }

        private void OnEnable()
        {
            buildDateField.text = GetBuildDate();
            uidField.text = HFramework.Auth.CurrentUser.UId;

            // Old buttons are removed first, so re-enabling the console does not stack a second
            // set, and custom actions added since the last opening appear.
            ClearButtons();
            PrepareButtons();
        }

        private void Update()
        {
            timeScaleField.text = $"TimeScale: {Time.timeScale:0.00}";
        }

        public void IncreaseTimeScale()
        {
            ChangeTimeScale(Time.timeScale + timeScaleChangeValue);
        }

        public void DecreaseTimeScale()
        {
            ChangeTimeScale(Time.timeScale - timeScaleChangeValue);
        }

        private void ChangeTimeScale(float value)
        {
            // Clamped to the range 0 to 100; for example, stepping down from 0.05 by 0.1 gives
            // -0.05, which becomes 0 and pauses time.
            Time.timeScale = Mathf.Clamp(value, 0, 100);
        }

        private string GetBuildDate()
        {
            var buildDateAsset = Resources.Load<BuildDate>("BuildDate");
            if(buildDateAsset == null)
            {
                return string.Empty;
            }

            var buildDate = buildDateAsset.buildDate;
            // Only the string is kept, so the asset can be unloaded right after reading.
            Resources.UnloadAsset(buildDateAsset);
            return buildDate;
        }

        private void ClearButtons()
        {
            for(int i = 0; i < buttons.Count; i++)
            {
                // Destroy is deferred to the end of the frame, but the list is cleared at once, so
                // PrepareButtons starts from an empty list.
                Destroy(buttons[i]);
            }
            buttons.Clear();
        }

        private void PrepareButtons()
        {
            var controller = DeveloperConsoleController.GetInstance();

            PrepareButton("Add soft currency", controller.AddSoftCurrency);
            PrepareButton("Log configs", LogConfigs);
            PrepareButton("Delete user and quit", DeleteUser);

            foreach(var customAction in controller.customActions)
            {
                PrepareButton(customAction.Key, customAction.Value);
            }
            
            // Close is added last so it stays after any custom actions.
            PrepareButton("Close", controller.CloseConsole);
        }

        private void DeleteUser()
        {
            Debug.LogFormat("clear data - uid: {0}", HFramework.Auth.CurrentUser.UId);
            HFramework.Auth.DeleteUser();
            // After the auth user is deleted, all PlayerPrefs are wiped and the app quits;
            // Application.Quit does nothing in the Editor.
            PlayerPrefs.DeleteAll();
            Application.Quit();
        }

        private void LogConfigs()
        {
            var configs = $"\nConfigs:\nlast fetch: {HFramework.Config.LastConfigFeatchTime}\n\n";
            foreach(var config in HFramework.Config.Configs)
            {
                // Each config is appended as pretty-printed JSON, and the same text goes to the
                // log and to the window's first Text child.
                configs += $"{config.name}: {JsonUtility.ToJson(config, true)}\n\n";
            }
            Debug.Log(configs);
            ConfigsWindow.GetComponentInChildren<Text>().text = configs;
            ConfigsWindow.gameObject.SetActive(true);
        }

        private void PrepareButton(string title, UnityAction action)
        {
            var buttonInstance = Instantiate(buttonPrefab, transform);

            var buttonText = buttonInstance.GetComponentInChildren<Text>();
            buttonText.text = title;

            var button = buttonInstance.GetComponentInChildren<Button>();
            button.onClick.AddListener(action);

            buttons.Add(buttonInstance);
        }
    }
}

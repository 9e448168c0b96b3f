// Stand-in for the cross-promotion service PromotSystem (PromotSystemManagers, MessageBox): no promotion; dialogs are objects with buttons.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace PromotSystem
{
    /// <summary>
    /// The promotion service's settings. There is no promotion server here, so promotion is off.
    /// </summary>
    public class PromotSystemManagers
    {
        static PromotSystemManagers instance;

        static PromotSystemManagers()
        {
            Engine.OnReset += () => { instance = null; };
        }

        public bool enablePromot;

        public static PromotSystemManagers Instance()
        {
            if (instance == null)
            {
                instance = new PromotSystemManagers();
            }
            return instance;
        }
    }

    /// <summary>
    /// The service's message box, built on first use as a kept object "MessageBox" with a canvas and
    /// two panels:
    ///   MessageBox/Dialog: Message (Text), Yes and No (Buttons, each with a Text child "Text");
    ///   MessageBox/RatePanel: Message (Text), Rate and Later (Buttons).
    /// A pressed button closes its panel, then runs the callback given for it.
    /// </summary>
    public class MessageBox : MonoBehaviour
    {
        static MessageBox instance;

        static MessageBox()
        {
            Engine.OnReset += () => { instance = null; };
        }

        [NonSerialized]
        GameObject dialog;
        [NonSerialized]
        Text dialogMessage;
        [NonSerialized]
        Text yesText;
        [NonSerialized]
        Text noText;
        [NonSerialized]
        GameObject ratePanel;
        [NonSerialized]
        Text rateMessage;
        [NonSerialized]
        Action onYes;
        [NonSerialized]
        Action onNo;

        public static MessageBox Instance()
        {
            if (instance == null)
            {
                GameObject root = new GameObject("MessageBox", typeof(RectTransform));
                DontDestroyOnLoad(root);
                Canvas canvas = root.AddComponent<Canvas>();
                canvas.sortingOrder = 1000;
                instance = root.AddComponent<MessageBox>();
                instance.Build();
            }
            return instance;
        }

        /// <summary>
        /// Shows the message with two buttons; each runs its callback after closing the dialog.
        /// </summary>
        public static void ShowYesNoDialog(string message, string yes, Action onYes, string no, Action onNo)
        {
            MessageBox box = Instance();
            box.dialogMessage.text = message;
            box.yesText.text = yes;
            box.noText.text = no;
            box.onYes = onYes;
            box.onNo = onNo;
            box.dialog.SetActive(true);
        }

        /// <summary>
        /// Shows the "rate this app" panel; Rate opens the store page, both buttons close it.
        /// </summary>
        public static void ShowRatepanel(string appName)
        {
            MessageBox box = Instance();
            box.rateMessage.text = "If you enjoy " + appName + ", please rate it!";
            box.ratePanel.SetActive(true);
        }

        /// <summary>
        /// Closes whatever the box shows, without running a callback.
        /// </summary>
        public void CloseMessageBox()
        {
            onYes = null;
            onNo = null;
            dialog.SetActive(false);
            ratePanel.SetActive(false);
        }

        void Build()
        {
            dialog = Panel("Dialog");
            dialogMessage = Label(dialog.transform, "Message", string.Empty);
            yesText = MakeButton(dialog.transform, "Yes", () => Answer(true));
            noText = MakeButton(dialog.transform, "No", () => Answer(false));

            ratePanel = Panel("RatePanel");
            rateMessage = Label(ratePanel.transform, "Message", string.Empty);
            MakeButton(ratePanel.transform, "Rate", () =>
            {
                ratePanel.SetActive(false);
                SDKManager.Instance().ShowGameRatePage();
            });
            MakeButton(ratePanel.transform, "Later", () => ratePanel.SetActive(false));
        }

        void Answer(bool yes)
        {
            Action callback = yes ? onYes : onNo;
            onYes = null;
            onNo = null;
            dialog.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        }

        GameObject Panel(string name)
        {
            GameObject panel = new GameObject(name, typeof(RectTransform));
            panel.transform.SetParent(transform, false);
            panel.SetActive(false);
            return panel;
        }

        static Text Label(Transform parent, string name, string text)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Text label = go.AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Text MakeButton(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return Label(go.transform, "Text", name);
        }
    }
}

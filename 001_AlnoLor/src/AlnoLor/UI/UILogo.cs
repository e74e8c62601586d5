using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlnoLor.UI
{
    /// <summary>
    /// Splash of the start scene: load progress and text while LTStart checks for updates, and the
    /// dialog asking to download one. Hidden once the game's load screen shows.
    /// </summary>
    public class UILogo : MonoBehaviour
    {
        public static UILogo instance;

        public LTProgress progress_load;
        public Text text_load;
        public GameObject confirmDialog;
        public Text confirm_text;
        public Button btn_confirm;
        public Button btn_cancel;

        public Action onClickConfirm;
        public Action onClickCancel;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            btn_confirm.onClick.AddListener(delegate ()
            {
                if (onClickConfirm != null)
                    onClickConfirm();
            });
            btn_cancel.onClick.AddListener(delegate ()
            {
                if (onClickCancel != null)
                    onClickCancel();
            });
        }

        public void CloseLogo()
        {
            gameObject.SetActive(false);
        }
    }
}

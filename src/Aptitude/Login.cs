/*
 * Drives the login panel's keyboard behaviour and its loading indicator. Start caches the current
 * EventSystem and the Animator on loader, so PlayLoaderAnim and StopLoaderAnim depend on Start
 * having run first. Each time the panel is enabled, the username field gets focus. Every frame,
 * Tab moves the selection to the element below the current one. Enter or keypad Enter hands off to
 * the LoginController on the object named "Main Camera".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Aptitude
{
    public class Login : MonoBehaviour
    {
        public Image clsBtnHolderBg;

        private Animator animator;
        public GameObject loader;
        public Button loginButton;

        public InputField usernameField;
        public InputField passwordField;

        EventSystem system;

        private void Start()
        {
            system = EventSystem.current;
            animator = loader.GetComponent<Animator>();
            // Unity runs Start after the first OnEnable, so on first show this selection replaces
            // the username focus set there.
            system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
        }

        private void OnEnable()
        {
            usernameField.Select();
            usernameField.ActivateInputField();
        }

        public void OnSignUp()
        {
            UIManager.Instance.signupPanel.SetActive(true);
        }

        public void EnableBtnHolderBg(bool enable)
        {
            clsBtnHolderBg.gameObject.SetActive(enable);
        }

        public void PlayLoaderAnim()
        {
            animator.gameObject.SetActive(true);
            // A zero-length cross-fade jumps straight to the "loadersmall" state, restarting it
            // each time the loader is shown.
            animator.CrossFade("loadersmall", 0.0f);
        }

        public void StopLoaderAnim()
        {
            animator.gameObject.SetActive(false);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (system.currentSelectedGameObject)
                {
                    // Navigation follows each Selectable's "down" neighbour, so the Tab order is
                    // whatever downward navigation the scene defines.
                    Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

                    if (next != null)
                    {
                        InputField inputfield = next.GetComponent<InputField>();

                        if (inputfield != null)
                            inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret
                            
                        system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
                    }
                    else
                    {
                        Debug.Log("next nagivation element not found");

                        // There is no element below, so refocusing the username field makes Tab
                        // wrap back to the top of the form.
                        OnEnable();
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")) {
                // The LoginController is looked up by object name on every Enter press, so the
                // camera must keep that exact name and carry the component.
                LoginController lc = GameObject.Find("Main Camera").GetComponent<LoginController>();
                lc.OnLoginButtonClick();
            }
        }
    }
}

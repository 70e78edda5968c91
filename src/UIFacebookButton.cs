/*
 * A Facebook login button that is visible only while logged out. It hides on click and when a
 * session opens, and reappears on login failure or logout. Start sets the first state and
 * subscribes to the events; OnDestroy removes the handlers.
 */
using UnityEngine;

public class UIFacebookButton : UIButton {
  private void Start() {
    gameObject.SetActive(!GRFacebook.loggedIn);

    GRFacebook.sessionOpenedEvent += OnFacebookLoggedIn;
    GRFacebook.loginFailedEvent += OnFacebookLoginFailed;
    GRFacebook.loggedOutEvent += OnFacebookLoggedOut;
  }

  private void OnDestroy() {
    GRFacebook.sessionOpenedEvent -= OnFacebookLoggedIn;
    GRFacebook.loginFailedEvent -= OnFacebookLoginFailed;
    GRFacebook.loggedOutEvent -= OnFacebookLoggedOut;
  }

  protected override void OnClick() {
    base.OnClick();
    // Base click handling runs for any touch, but only the first touch starts a login.
    if (InputManager.currentTouchIndex != 0)
      return;

    GRFacebook.LogIn();
    gameObject.SetActive(false);
  }

  protected void OnFacebookLoggedIn() {
    gameObject.SetActive(false);
  }

  protected void OnFacebookLoginFailed(string error) {
    gameObject.SetActive(true);
  }

  protected void OnFacebookLoggedOut() {
    gameObject.SetActive(true); 
  }
}

/*
 * On click, calls the named method on target by message, with no error if nothing receives it.
 */
using UnityEngine;

public class ClickMessage : MonoBehaviour
{

   public ClickMessage()
   {

   }

   public GameObject target;
   public string message;

   protected void OnClick()
   {
      if (target == null) return;

      target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
   }
}

/*
 * Runs coroutines on one hidden GameObject that is created on first use and kept across scene
 * loads. OnDestroy clears the static reference only for that instance, so the next call creates a
 * fresh one.
 */
using UnityEngine;
using System.Collections;

public class CoroutineHelper : MonoBehaviour
{
   public CoroutineHelper()
   {

   }

   protected static CoroutineHelper instance;

   public static Coroutine ExecuteCoroutine(IEnumerator routine)
   {
      if (instance == null)
         Create();

      return instance.StartCoroutine(routine);
   }

   protected static void Create()
   {
      if (instance != null) return;

      GameObject inst = new GameObject("_coroutineHelper");
      instance = inst.AddComponent<CoroutineHelper>();
      DontDestroyOnLoad(inst);
   }

   void OnDestroy()
   {
      if (instance != this) return;

      instance = null;
   }
}

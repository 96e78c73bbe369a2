/*
 * Coroutine helper that waits the given seconds, then runs the supplied action.
 */
using UnityEngine;
using System.Collections;

public class DelayToInvoke : MonoBehaviour
{

   public static IEnumerator DelayToInvokeDo(System.Action action,float time) {
	  
       yield return new WaitForSeconds(time);
       action();

   }
}

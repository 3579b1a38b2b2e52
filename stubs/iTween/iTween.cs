// Stand-in for the iTween tweening library: no in-between frames; after time + delay the end value
// is set and the oncomplete method is sent to its target.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "position");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale");
    }

    private static void Launch(GameObject target, Hashtable args, string key)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Run(args, key));
    }

    /// <summary>
    /// The easetype, the speed and any other keys besides time, delay, islocal, the end value and
    /// the oncomplete keys are ignored here; iTween honours them.
    /// </summary>
    private IEnumerator Run(Hashtable args, string key)
    {
        // iTween's default time is one second.
        yield return new WaitForSeconds(Get(args, "time", 1f) + Get(args, "delay", 0f));
        // Only a whole Vector3 is read here; iTween also takes separate x, y and z keys.
        Vector3 end = (Vector3)args[key];
        if (key == "scale")
        {
            transform.localScale = end;
        }
        else if (args.Contains("islocal") && (bool)args["islocal"])
        {
            transform.localPosition = end;
        }
        else
        {
            transform.position = end;
        }
        Destroy(this);
        string method = args["oncomplete"] as string;
        if (method != null)
        {
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args.Contains("oncompleteparams"))
            {
                SendWithParam(target, method, args["oncompleteparams"]);
            }
            else
            {
                target.SendMessage(method);
            }
        }
    }

    private static float Get(Hashtable args, string key, float value)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : value;
    }

    // Calls the named one-parameter method on every behaviour of the target that has it.
    private static void SendWithParam(GameObject target, string method, object param)
    {
        foreach (MonoBehaviour behaviour in target.GetComponentsInChildren<MonoBehaviour>(true))
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (behaviour.gameObject == target && info != null)
            {
                info.Invoke(behaviour, new[] { param });
            }
        }
    }
}

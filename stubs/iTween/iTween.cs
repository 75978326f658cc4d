// Stand-in for the iTween tweening library (outside package): ValueTo only, written from its callers in src/.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, pingPong }
    public enum EaseType { easeInOutQuad, easeOutExpo }

    private object m_From, m_To;
    private float m_Time;
    private string m_OnUpdate;
    private GameObject m_UpdateTarget;
    private LoopType m_Loop;
    private EaseType m_Ease;
    private float m_Elapsed;
    private bool m_Back;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Tweens "from" to "to" (floats or Colors) over "time", sending each value to "onupdate" on "onupdatetarget".
    public static void ValueTo(GameObject target, Hashtable args)
    {
        // Keys other than these are ignored here, unlike iTween, which also reads delay,
        // oncomplete and more.
        iTween tween = target.AddComponent<iTween>();
        tween.m_From = args["from"];
        tween.m_To = args["to"];
        // Without a "time" key this gives 0 and the tween ends in its first Update; iTween's
        // default time is one second.
        tween.m_Time = Convert.ToSingle(args["time"]);
        tween.m_OnUpdate = (string)args["onupdate"];
        tween.m_UpdateTarget = (GameObject)args["onupdatetarget"];
        tween.m_Loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.m_Ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float p = m_Time > 0f ? Math.Min(m_Elapsed / m_Time, 1f) : 1f;
        float e = Ease(m_Back ? 1f - p : p);
        object value;
        if (m_From is Color)
        {
            Color a = (Color)m_From, b = (Color)m_To;
            value = new Color(Mathf.Lerp(a.r, b.r, e), Mathf.Lerp(a.g, b.g, e), Mathf.Lerp(a.b, b.b, e), Mathf.Lerp(a.a, b.a, e));
        }
        else
        {
            value = Mathf.Lerp(Convert.ToSingle(m_From), Convert.ToSingle(m_To), e);
        }
        m_UpdateTarget.SendMessage(m_OnUpdate, value);
        if (p < 1f)
            return;
        if (m_Loop == LoopType.pingPong)
        {
            m_Back = !m_Back;
            m_Elapsed = 0f;
        }
        else
        {
            Destroy(this);
        }
    }

    private float Ease(float t)
    {
        if (m_Ease == EaseType.easeInOutQuad)
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
    }
}

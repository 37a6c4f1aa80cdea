// Stand-in for the iTween plugin: ValueTo, MoveTo and PunchScale, stepped linearly over simulated time, callbacks by SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens here always move linearly whatever "easetype" says, while iTween eases by default unless
/// told "linear".
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	enum Kind { Value, Move, Punch }

	Kind m_kind;
	Hashtable m_args;
	float m_time = 1f;
	float m_elapsed;
	bool m_started;
	Vector3 m_start;
	Vector3 m_end;

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = args;
		if(args.Contains("time"))
			tween.m_time = Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		if(!m_started)
		{
			m_started = true;
			if(m_kind == Kind.Value)
			{
				m_start = new Vector3(Convert.ToSingle(m_args["from"]), 0f, 0f);
				m_end = new Vector3(Convert.ToSingle(m_args["to"]), 0f, 0f);
			}
			else if(m_kind == Kind.Move)
			{
				m_start = transform.localPosition;
				// The stand-in has no world space, so a position is local whether or not "islocal" says so.
				m_end = (Vector3)m_args["position"];
			}
			else
			{
				m_start = transform.localScale;
				m_end = (Vector3)m_args["amount"];
			}
			Send("onstart", null, false);
		}
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		if(m_kind == Kind.Value)
		{
			Send("onupdate", m_start.x + (m_end.x - m_start.x) * t, true);
		}
		else
		{
			if(m_kind == Kind.Move)
				transform.localPosition = Vector3.Lerp(m_start, m_end, t);
			else
				transform.localScale = t >= 1f ? m_start : m_start + m_end * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t));
			Send("onupdate", null, false);
		}
		if(t >= 1f)
		{
			Send("oncomplete", null, false);
			Destroy(this);
		}
	}

	void Send(string key, object arg, bool withArg)
	{
		if(!m_args.Contains(key))
			return;
		GameObject target = m_args.Contains(key + "target") ? (GameObject)m_args[key + "target"] : gameObject;
		if(withArg)
			target.SendMessage((string)m_args[key], arg);
		else
			target.SendMessage((string)m_args[key]);
	}
}

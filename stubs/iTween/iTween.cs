// Stand-in for the iTween plugin: ValueTo, MoveTo and PunchScale, stepped linearly over simulated time, callbacks by SendMessage.
using System;
using System.Collections;
using UnityEngine;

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
				m_end = (Vector3)m_args["position"];
				if(!(m_args.Contains("islocal") && (bool)m_args["islocal"]))
					m_end = WorldToLocal(m_end);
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

	// The stand-in has no rotation: a parent's world position and scale make up the whole transform.
	Vector3 WorldToLocal(Vector3 world)
	{
		Vector3 origin = Vector3.zero;
		Vector3 scale = Vector3.one;
		for(Transform p = transform.parent; p != null; p = p.parent)
		{
			origin = p.localPosition + new Vector3(origin.x * p.localScale.x, origin.y * p.localScale.y, origin.z * p.localScale.z);
			scale = new Vector3(scale.x * p.localScale.x, scale.y * p.localScale.y, scale.z * p.localScale.z);
		}
		return new Vector3((world.x - origin.x) / scale.x, (world.y - origin.y) / scale.y, (world.z - origin.z) / scale.z);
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

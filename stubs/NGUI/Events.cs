// Stand-in for NGUI's UIEventListener, UICamera and EventDelegate: clicks arrive as the OnClick message (EngineHost.Click), delegates call their method by name.
using System;
using System.Reflection;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null) l = go.AddComponent<UIEventListener>();
        return l;
    }
}

public class UICamera : MonoBehaviour
{
    internal static Camera blank;

    /// <summary>The camera of the tap being handled (set during EngineHost.Click), else null.</summary>
    public static Camera currentCamera;

    /// <summary>The camera of the first active UICamera; else Camera.main; else a blank camera (there is no scene content).</summary>
    public static Camera mainCamera
    {
        get
        {
            GameObject g = EngineHost.FindActive(null, o => o.Get(typeof(UICamera)) != null);
            Camera c = g == null ? Camera.main : g.GetComponent<Camera>();
            if (c == null && blank == null) blank = (Camera)EngineHost.Blank(typeof(Camera), "UICamera");
            return c ?? blank;
        }
    }
}

public class EventDelegate
{
    public class Parameter
    {
        public object value;

        public Parameter() { }
        public Parameter(object value) { this.value = value; }
    }

    MonoBehaviour mTarget;
    string mMethodName;
    MethodInfo mMethod;
    Parameter[] mParameters;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mMethod = null; mParameters = null; } }

    public string methodName { get { return mMethodName; } set { mMethodName = value; mMethod = null; mParameters = null; } }

    /// <summary>One slot for each parameter of the method, found by name (public or not).</summary>
    public Parameter[] parameters
    {
        get
        {
            Cache();
            return mParameters;
        }
    }

    void Cache()
    {
        if (mMethod != null || mTarget is null || mMethodName == null) return;
        for (Type t = mTarget.GetType(); mMethod == null && t != null; t = t.BaseType)
            mMethod = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == mMethodName);
        if (mMethod == null) return;
        int n = mMethod.GetParameters().Length;
        if (mParameters == null || mParameters.Length != n)
        {
            mParameters = new Parameter[n];
            for (int i = 0; i < n; i++) mParameters[i] = new Parameter();
        }
    }

    /// <summary>Calls the method with the parameter values; false when there is nothing to call.</summary>
    public bool Execute()
    {
        Cache();
        if (mMethod == null || mTarget == null) return false;
        object[] args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; i++) args[i] = mParameters[i]?.value;
        mMethod.Invoke(mTarget, args);
        return true;
    }
}

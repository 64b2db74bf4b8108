// Stand-in for the engine's player loop: life cycle messages, coroutines, destruction, Instantiate and scenes.
// Nothing is rendered; EngineHost drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Action> Scenes = new List<Action>();
        internal static readonly HashSet<int> LoadedScenes = new HashSet<int>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> _deferred = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private static int _deferDepth;
        internal static bool BuildingAsset;
        internal static int Frame;
        internal static bool Paused;
        internal static bool ResumeNextFrame;

        internal static void Clear()
        {
            foreach (GameObject go in Objects)
            {
                go._destroyed = true;
                foreach (Component component in go._components)
                {
                    component._destroyed = true;
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            LoadedScenes.Clear();
            _toDestroy.Clear();
            _deferred.Clear();
            _deferDepth = 0;
            Frame = 0;
            Paused = false;
            ResumeNextFrame = false;
        }

        // Messages are found by name on the class or its bases, whatever their access.
        internal static object Send(MonoBehaviour pTarget, string pMessage, params object[] pArgs)
        {
            string key = pTarget.GetType().FullName + "." + pMessage;
            MethodInfo method;
            if (!_messages.TryGetValue(key, out method))
            {
                for (Type type = pTarget.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == pMessage && candidate.GetParameters().Length == pArgs.Length)
                        {
                            method = candidate;
                        }
                    }
                }
                _messages[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(pTarget, pArgs);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("Exception in " + pTarget.GetType().Name + "." + pMessage + ": " + e.InnerException);
                return null;
            }
        }

        internal static void ComponentAdded(Component pComponent)
        {
            MonoBehaviour behaviour = pComponent as MonoBehaviour;
            if (behaviour == null || pComponent.gameObject._isAsset)
            {
                return;
            }
            Behaviours.Add(behaviour);
            if (_deferDepth > 0)
            {
                _deferred.Add(behaviour);
            }
            else if (pComponent.gameObject.activeInHierarchy)
            {
                Awake(behaviour);
            }
        }

        private static void Awake(MonoBehaviour pBehaviour)
        {
            pBehaviour._awoken = true;
            Send(pBehaviour, "Awake");
            if (pBehaviour.enabled && pBehaviour.gameObject.activeInHierarchy && !pBehaviour._destroyed)
            {
                Send(pBehaviour, "OnEnable");
            }
        }

        // Awake for what a scene load or an Instantiate made, once all of it exists.
        internal static void BeginDeferred()
        {
            _deferDepth++;
        }

        internal static void EndDeferred()
        {
            if (--_deferDepth > 0)
            {
                return;
            }
            MonoBehaviour[] deferred = _deferred.ToArray();
            _deferred.Clear();
            foreach (MonoBehaviour behaviour in deferred)
            {
                if (!behaviour._awoken && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Awake(behaviour);
                }
            }
        }

        internal static void ActiveChanged(GameObject pObject, bool pWasActive)
        {
            bool active = pObject.activeInHierarchy;
            if (active == pWasActive || pObject._isAsset || _deferDepth > 0)
            {
                return;
            }
            foreach (Component component in pObject._components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour._destroyed)
                {
                    continue;
                }
                if (active && !behaviour._awoken)
                {
                    Awake(behaviour);
                }
                else if (behaviour.enabled && behaviour._awoken)
                {
                    Send(behaviour, active ? "OnEnable" : "OnDisable");
                }
                if (!active)
                {
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in pObject.transform._children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActiveChanged(child.gameObject, pWasActive);
                }
            }
        }

        internal static void EnabledChanged(Behaviour pBehaviour)
        {
            MonoBehaviour behaviour = pBehaviour as MonoBehaviour;
            if (behaviour != null && behaviour._awoken && behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object pObject)
        {
            if (!ReferenceEquals(pObject, null) && !_toDestroy.Contains(pObject))
            {
                _toDestroy.Add(pObject);
            }
        }

        internal static void DestroyNow(Object pObject)
        {
            if (ReferenceEquals(pObject, null) || pObject._destroyed)
            {
                return;
            }
            GameObject go = pObject as GameObject;
            if (go == null)
            {
                Component component = pObject as Component;
                if (component != null)
                {
                    DestroyComponent(component);
                    component.gameObject._components.Remove(component);
                }
                pObject._destroyed = true;
                return;
            }
            if (go.transform._parent != null)
            {
                go.transform._parent._children.Remove(go.transform);
            }
            DestroyHierarchy(go);
        }

        private static void DestroyHierarchy(GameObject pObject)
        {
            foreach (Component component in pObject._components.ToArray())
            {
                DestroyComponent(component);
            }
            foreach (Transform child in pObject.transform._children.ToArray())
            {
                DestroyHierarchy(child.gameObject);
            }
            pObject._destroyed = true;
            Objects.Remove(pObject);
        }

        private static void DestroyComponent(Component pComponent)
        {
            MonoBehaviour behaviour = pComponent as MonoBehaviour;
            if (behaviour != null && !behaviour._destroyed)
            {
                if (behaviour._awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "OnDisable");
                }
                if (behaviour._awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                behaviour.StopAllCoroutines();
                Behaviours.Remove(behaviour);
            }
            pComponent._destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.Owner = pOwner;
            coroutine.Stack.Push(pRoutine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        // Runs a coroutine up to its next yield and decides when it resumes.
        private static void Advance(Coroutine pCoroutine)
        {
            pCoroutine.AtEndOfFrame = false;
            pCoroutine.WaitUntil = null;
            pCoroutine.ResumeTime = 0;
            while (pCoroutine.Stack.Count > 0)
            {
                IEnumerator top = pCoroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception in coroutine of " + pCoroutine.Owner.GetType().Name + ": " + e);
                    moved = false;
                    pCoroutine.Stack.Clear();
                }
                if (!moved)
                {
                    if (pCoroutine.Stack.Count > 0)
                    {
                        pCoroutine.Stack.Pop();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    pCoroutine.Stack.Push((IEnumerator)current);
                    continue;
                }
                pCoroutine.ResumeFrame = Frame + 1;
                if (current is WaitForSeconds)
                {
                    pCoroutine.ResumeTime = Time.time + ((WaitForSeconds)current).Seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    pCoroutine.ResumeFrame = Frame;
                    pCoroutine.AtEndOfFrame = true;
                }
                else if (current is Coroutine)
                {
                    Coroutine inner = (Coroutine)current;
                    pCoroutine.WaitUntil = () => inner.Done;
                }
                else if (current is AsyncOperation)
                {
                    AsyncOperation operation = (AsyncOperation)current;
                    pCoroutine.WaitUntil = () => operation.isDone;
                }
                return;
            }
            pCoroutine.Done = true;
            Coroutines.Remove(pCoroutine);
        }

        private static void RunCoroutines(bool pEndOfFrame)
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (!Coroutines.Contains(coroutine) || coroutine.AtEndOfFrame != pEndOfFrame || coroutine.ResumeFrame > Frame
                    || Time.time < coroutine.ResumeTime || (coroutine.WaitUntil != null && !coroutine.WaitUntil()))
                {
                    continue;
                }
                Advance(coroutine);
            }
        }

        internal static void Step(float pDeltaTime)
        {
            Frame++;
            Time.Advance(pDeltaTime);
            Input.NextFrame();
            if (ResumeNextFrame)
            {
                ResumeNextFrame = false;
                EngineHost.SetPaused(false);
            }

            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour._started && behaviour._awoken && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    behaviour._started = true;
                    IEnumerator routine = Send(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            // Only Start and Update are sent as frame messages here, followed by camera messages.
            // Unity also sends FixedUpdate and LateUpdate, which this loop never calls.
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    Send(behaviour, "Update");
                }
            }
            RunCoroutines(false);

            foreach (Camera camera in Object.FindObjectsOfType<Camera>())
            {
                if (camera.enabled)
                {
                    SendToObject(camera.gameObject, "OnPreCull");
                    SendToObject(camera.gameObject, "OnPreRender");
                    SendToObject(camera.gameObject, "OnPostRender");
                }
            }
            RunCoroutines(true);

            Object[] toDestroy = _toDestroy.ToArray();
            _toDestroy.Clear();
            foreach (Object item in toDestroy)
            {
                DestroyNow(item);
            }
        }

        internal static void SendToObject(GameObject pObject, string pMessage, params object[] pArgs)
        {
            foreach (MonoBehaviour behaviour in pObject.GetComponents<MonoBehaviour>())
            {
                if (behaviour._awoken && behaviour.enabled)
                {
                    Send(behaviour, pMessage, pArgs);
                }
            }
        }

        internal static void LoadScene(int pIndex)
        {
            BeginDeferred();
            Scenes[pIndex]();
            LoadedScenes.Add(pIndex);
            EndDeferred();
        }

        internal static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object
        {
            GameObject source = pOriginal is Component ? ((Component)(Object)pOriginal).gameObject : pOriginal as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginDeferred();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (pParent != null)
            {
                clone.transform.SetParent(pParent, false);
            }
            EndDeferred();
            return (T)map[pOriginal];
        }

        private static GameObject CloneHierarchy(GameObject pSource, Dictionary<Object, Object> pMap)
        {
            GameObject clone = new GameObject(pSource.name, pSource.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone._activeSelf = pSource._activeSelf;
            pMap[pSource] = clone;
            pMap[pSource.transform] = clone.transform;
            foreach (Component component in pSource._components)
            {
                if (!(component is Transform) && !component._destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy._gameObject = clone;
                    clone._components.Add(copy);
                    pMap[component] = copy;
                    Engine.ComponentAdded(copy);
                }
            }
            foreach (Transform child in pSource.transform._children)
            {
                GameObject childClone = CloneHierarchy(child.gameObject, pMap);
                childClone.transform._parent = clone.transform;
                clone.transform._children.Add(childClone.transform);
            }
            return clone;
        }

        // Copies what the engine would serialize: public and [SerializeField] fields, but not events or delegates.
        private static void CopyFields(Object pSource, Object pTarget, Dictionary<Object, Object> pMap)
        {
            for (Type type = pSource.GetType(); type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    // UnityEvent fields are skipped, so a clone keeps the event its constructor
                    // made and listeners set in the inspector are not copied. Unity's Instantiate
                    // does copy such persistent listeners, though not ones added by code.
                    if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    field.SetValue(pTarget, Remap(field.GetValue(pSource), pMap));
                }
            }
        }

        private static object Remap(object pValue, Dictionary<Object, Object> pMap)
        {
            Object reference = pValue as Object;
            if (reference != null)
            {
                Object copy;
                return pMap.TryGetValue(reference, out copy) ? copy : pValue;
            }
            if (pValue is Array)
            {
                Array source = (Array)pValue;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(Remap(source.GetValue(i), pMap), i);
                }
                return copy;
            }
            if (pValue is IList && pValue.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(pValue.GetType());
                foreach (object item in (IList)pValue)
                {
                    copy.Add(Remap(item, pMap));
                }
                return copy;
            }
            // Any other value is assigned as is, so a plain class instance or a Dictionary ends up
            // shared by the original and the clone. Unity instead gives the clone its own copy of
            // a [Serializable] class and does not copy types it cannot serialize.
            return pValue;
        }
    }
}

// Stand-in for the Unity player loop, driven by host/ and the tests: scenes built by the builders
// that host/ registers, the lifecycle (Awake, Start, Update, OnDestroy), coroutines, Invoke,
// SendMessage, Instantiate, end-of-frame destroys, and the lines that the stand-ins print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step, whereas Unity measures the real length
        /// of each frame, so 1 second of Run is always 30 frames here.
        /// </summary>
        public const float frameTime = 1f / 30f;
        const double fEpsilon = 1e-6;
        const BindingFlags eFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public Coroutine handle = new Coroutine();
            public object wait;
            public double fWaitUntil;
            public int yieldFrame;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string strMethod;
            public double fDue;
            public float fRate;
            public bool bCancelled;
        }

        static List<GameObject> listObjects = new List<GameObject>();
        static List<GameObject> listBuilt = new List<GameObject>();
        static List<MonoBehaviour> listBehaviours = new List<MonoBehaviour>();
        static List<Routine> listRoutines = new List<Routine>();
        static List<Invocation> listInvokes = new List<Invocation>();
        static List<Object> listToDestroy = new List<Object>();
        static List<string> listOutput = new List<string>();
        static Dictionary<int, Action> dicScenes = new Dictionary<int, Action>();
        static int nextScene = -1;
        static bool bBuilding;

        static int frameCount;
        public static int sceneIndex { get; private set; } = -1;
        public static bool bQuit { get; internal set; }

        /// <summary>
        /// Forgets every object, scene builder, timer and stand-in state, as a new start of the program would.
        /// </summary>
        public static void Reset()
        {
            listObjects.Clear();
            listBuilt.Clear();
            listBehaviours.Clear();
            listRoutines.Clear();
            listInvokes.Clear();
            listToDestroy.Clear();
            listOutput.Clear();
            dicScenes.Clear();
            nextScene = -1;
            sceneIndex = -1;
            frameCount = 0;
            bQuit = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            LeanTween.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        public static void RegisterScene(int index, Action build)
        {
            dicScenes[index] = build;
        }

        internal static void RequestScene(int index)
        {
            if (!dicScenes.ContainsKey(index))
            {
                Print("error: scene " + index + " is not in the build");
                return;
            }
            nextScene = index;
        }

        /// <summary>
        /// Destroys the current scene's objects, builds the scene registered for index, then wakes
        /// every active object that the builder made.
        /// </summary>
        public static void LoadScene(int index)
        {
            // Every root object is destroyed before the new scene is built, with no exception,
            // whereas Unity's scene load keeps objects marked with DontDestroyOnLoad.
            DestroyAll();
            sceneIndex = index;
            bBuilding = true;
            listBuilt.Clear();
            try
            {
                dicScenes[index]();
            }
            finally
            {
                bBuilding = false;
            }
            foreach (GameObject go in listBuilt.ToArray())
            {
                if (!go.bDestroyed && go.activeInHierarchy) AwakeComponents(go);
            }
            listBuilt.Clear();
        }

        /// <summary>
        /// Tears the program down: every object is destroyed and gets OnDestroy.
        /// </summary>
        public static void Shutdown()
        {
            FlushDestroy();
            DestroyAll();
        }

        static void DestroyAll()
        {
            foreach (GameObject go in listObjects.ToArray())
            {
                if (!go.bDestroyed && ReferenceEquals(go.transform.parent, null)) DestroyTree(go);
            }
            listRoutines.Clear();
            listInvokes.Clear();
            listToDestroy.Clear();
            LeanTween.Reset();
        }

        /// <summary>
        /// One frame: time, input, Start, Update, coroutines, invokes, tweens, destroys, a pending scene load.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance(frameTime);
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in listBehaviours.ToArray())
            {
                if (IsLive(behaviour) && behaviour.bAwoken && !behaviour.bStarted)
                {
                    behaviour.bStarted = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in listBehaviours.ToArray())
            {
                if (IsLive(behaviour) && behaviour.bStarted) Call(behaviour, "Update");
            }
            RunRoutines();
            RunInvokes();
            LeanTween.Advance();
            FlushDestroy();
            if (nextScene >= 0)
            {
                int index = nextScene;
                nextScene = -1;
                LoadScene(index);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && !bQuit; i++) Frame();
        }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.bDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Print(string strLine)
        {
            listOutput.Add(strLine);
        }

        public static List<string> TakeOutput()
        {
            List<string> listTaken = new List<string>(listOutput);
            listOutput.Clear();
            return listTaken;
        }

        // ---- objects

        internal static void Register(GameObject go)
        {
            listObjects.Add(go);
            if (bBuilding) listBuilt.Add(go);
        }

        internal static void OnComponentAdded(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null) return;
            listBehaviours.Add(behaviour);
            if (!bBuilding && component.gameObject.activeInHierarchy) Awake(behaviour);
        }

        internal static void OnActiveChanged(GameObject go, bool bWasActive)
        {
            bool bActive = go.activeInHierarchy;
            if (bActive == bWasActive) return;
            if (bActive)
            {
                if (!bBuilding) AwakeTree(go);
            }
            else
            {
                StopTree(go);
            }
        }

        static void Awake(MonoBehaviour behaviour)
        {
            behaviour.bAwoken = true;
            Call(behaviour, "Awake");
        }

        static void AwakeComponents(GameObject go)
        {
            foreach (Component component in go.listComponents.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.bAwoken && go.activeInHierarchy) Awake(behaviour);
            }
        }

        static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            AwakeComponents(go);
            foreach (Transform child in go.transform.listChildren.ToArray()) AwakeTree(child.gameObject);
        }

        static void StopTree(GameObject go)
        {
            foreach (Component component in go.listComponents)
            {
                if (component is MonoBehaviour) StopCoroutines((MonoBehaviour)component, null);
            }
            foreach (Transform child in go.transform.listChildren) StopTree(child.gameObject);
        }

        internal static GameObject Find(string strName, bool bIncludeInactive)
        {
            foreach (GameObject go in listObjects)
            {
                // The whole name is compared as it stands, so a name holding '/' is not read as a
                // path through the hierarchy, as Unity's GameObject.Find would read it.
                if (go.name == strName && !go.bDestroyed && (bIncludeInactive || go.activeInHierarchy)) return go;
            }
            return null;
        }

        /// <summary>
        /// Finds an object by name, inactive ones included (GameObject.Find sees only active ones).
        /// </summary>
        public static GameObject FindAny(string strName)
        {
            return Find(strName, true);
        }

        internal static T[] FindObjectsOfType<T>(bool bIncludeInactive) where T : Object
        {
            List<T> listFound = new List<T>();
            foreach (GameObject go in listObjects)
            {
                if (go.bDestroyed || !(bIncludeInactive || go.activeInHierarchy)) continue;
                foreach (Component component in go.listComponents)
                {
                    if (component is T) listFound.Add((T)(Object)component);
                }
            }
            return listFound.ToArray();
        }

        /// <summary>
        /// Copies the hierarchy of original; fields that point inside it point into the copy.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null)) source = ((Component)(Object)original).gameObject;

            Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, dicMap);
            foreach (Object clone in dicMap.Values)
            {
                if (clone is Component) Remap(clone, dicMap);
            }
            copy.transform.Detach();
            if (!ReferenceEquals(parent, null))
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = source.transform.localPosition;
            }
            if (!bBuilding) AwakeTree(copy);
            return (T)dicMap[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> dicMap)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.bActive = source.bActive;
            dicMap[source] = copy;
            foreach (Component component in source.listComponents)
            {
                Component clone = (Component)component.CloneShallow();
                clone.bDestroyed = false;
                MonoBehaviour behaviour = clone as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.bAwoken = false;
                    behaviour.bStarted = false;
                    listBehaviours.Add(behaviour);
                }
                dicMap[component] = clone;
                copy.Attach(clone);
            }
            foreach (Transform child in source.transform.listChildren) CopyTree(child.gameObject, dicMap);
            return copy;
        }

        static void Remap(Object clone, Dictionary<Object, Object> dicMap)
        {
            for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(eFlags))
                {
                    object value = field.GetValue(clone);
                    Object target = value as Object;
                    if (!ReferenceEquals(target, null))
                    {
                        Object mapped;
                        if (dicMap.TryGetValue(target, out mapped)) field.SetValue(clone, mapped);
                    }
                    else if (value is IList && value.GetType().IsGenericType)
                    {
                        // Each copy gets its own list, its items mapped like the fields.
                        IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                        {
                            Object mapped;
                            if (item is Object && dicMap.TryGetValue((Object)item, out mapped)) listCopy.Add(mapped);
                            else listCopy.Add(item);
                        }
                        field.SetValue(clone, listCopy);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.bDestroyed && !listToDestroy.Contains(obj)) listToDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (listToDestroy.Count > 0)
            {
                Object[] arrObjects = listToDestroy.ToArray();
                listToDestroy.Clear();
                foreach (Object obj in arrObjects)
                {
                    if (obj.bDestroyed) continue;
                    GameObject go = obj as GameObject;
                    if (!ReferenceEquals(go, null))
                    {
                        go.transform.Detach();
                        DestroyTree(go);
                    }
                    else
                    {
                        Component component = (Component)obj;
                        DestroyComponent(component);
                        component.gameObject.listComponents.Remove(component);
                    }
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.listChildren.ToArray()) DestroyTree(child.gameObject);
            foreach (Component component in go.listComponents.ToArray()) DestroyComponent(component);
            go.bDestroyed = true;
            listObjects.Remove(go);
        }

        static void DestroyComponent(Component component)
        {
            if (component.bDestroyed) return;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                // Only OnDestroy is called when a behaviour goes; Unity calls OnDisable first on
                // an enabled behaviour, and no OnEnable or OnDisable is called anywhere in this
                // engine.
                if (behaviour.bAwoken) Call(behaviour, "OnDestroy");
                StopCoroutines(behaviour, null);
                CancelInvoke(behaviour, null);
                listBehaviours.Remove(behaviour);
            }
            component.bDestroyed = true;
        }

        // ---- methods found by name

        static MethodInfo FindMethod(Type type, string strMethod)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(eFlags))
                {
                    if (method.Name == strMethod && method.GetParameters().Length == 0) return method;
                }
            }
            return null;
        }

        static void Call(MonoBehaviour behaviour, string strMethod)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), strMethod);
            // The return value is thrown away, so a Start declared as IEnumerator only builds its
            // enumerator and none of its body runs, whereas Unity runs such a Start as a
            // coroutine.
            if (method != null) Execute(method, behaviour, null);
        }

        static void Execute(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Exception inner = ex.InnerException;
                string strWhere = inner.StackTrace == null ? "" : inner.StackTrace.Split('\n')[0].Trim();
                Print("exception: " + inner.GetType().Name + ": " + inner.Message + " " + strWhere);
            }
        }

        /// <summary>
        /// Calls methodName on every MonoBehaviour of go, private ones too. A method takes the value
        /// as its one argument (text converted to the parameter's type); parameters left over must have defaults.
        /// </summary>
        internal static void SendMessage(GameObject go, string strMethod, object value)
        {
            bool bReceived = false;
            foreach (Component component in go.listComponents.ToArray())
            {
                if (component is MonoBehaviour && SendTo(component, strMethod, value)) bReceived = true;
            }
            if (!bReceived) Print("error: SendMessage " + strMethod + " has no receiver on " + go.name);
        }

        static bool SendTo(Component component, string strMethod, object value)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(eFlags))
                {
                    object[] args;
                    if (method.Name != strMethod || !Bind(method, value, out args)) continue;
                    Execute(method, component, args);
                    return true;
                }
            }
            return false;
        }

        static bool Bind(MethodInfo method, object value, out object[] args)
        {
            ParameterInfo[] arrParams = method.GetParameters();
            args = new object[arrParams.Length];
            int given = value == null ? 0 : 1;
            if (arrParams.Length < given) return false;
            for (int i = 0; i < arrParams.Length; i++)
            {
                if (i < given)
                {
                    Type type = arrParams[i].ParameterType;
                    // Text and numbers are converted here into an enum or other parameter type,
                    // which Unity's SendMessage does not do: there the value has to fit the
                    // parameter's type as it is.
                    try
                    {
                        if (type.IsInstanceOfType(value)) args[i] = value;
                        else if (type.IsEnum) args[i] = Enum.Parse(type, value.ToString(), true);
                        else args[i] = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (arrParams[i].HasDefaultValue)
                {
                    args[i] = arrParams[i].DefaultValue;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("error: coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            Routine newRoutine = new Routine();
            newRoutine.owner = owner;
            newRoutine.routine = routine;
            listRoutines.Add(newRoutine);
            Step(newRoutine);
            return newRoutine.handle;
        }

        static void Step(Routine routine)
        {
            bool bMore;
            try
            {
                bMore = routine.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Print("exception: " + ex.GetType().Name + ": " + ex.Message + " " + ex.StackTrace.Split('\n')[0].Trim());
                bMore = false;
            }
            if (!bMore)
            {
                routine.handle.bDone = true;
                return;
            }
            routine.wait = routine.routine.Current;
            routine.yieldFrame = frameCount;
            WaitForSeconds wait = routine.wait as WaitForSeconds;
            if (wait != null) routine.fWaitUntil = Time.fTime + wait.seconds;
        }

        static bool IsReady(Routine routine)
        {
            Coroutine nested = routine.wait as Coroutine;
            if (nested != null) return nested.bDone;
            if (frameCount <= routine.yieldFrame) return false;
            if (routine.wait is WaitForSeconds) return Time.fTime >= routine.fWaitUntil - fEpsilon;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine routine in listRoutines.ToArray())
            {
                if (!routine.handle.bDone && IsReady(routine)) Step(routine);
            }
            listRoutines.RemoveAll(r => r.handle.bDone);
        }

        // Stops the owner's coroutines: all of them, or the one running that very enumerator.
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Routine running in listRoutines)
            {
                if (ReferenceEquals(running.owner, owner) && (routine == null || running.routine == routine)) running.handle.bDone = true;
            }
        }

        // ---- invokes

        internal static void AddInvoke(MonoBehaviour owner, string strMethod, float time, float repeatRate)
        {
            Invocation invocation = new Invocation();
            invocation.owner = owner;
            invocation.strMethod = strMethod;
            invocation.fDue = Time.fTime + time;
            invocation.fRate = repeatRate;
            listInvokes.Add(invocation);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string strMethod)
        {
            foreach (Invocation invocation in listInvokes)
            {
                if (ReferenceEquals(invocation.owner, owner) && (strMethod == null || invocation.strMethod == strMethod)) invocation.bCancelled = true;
            }
        }

        // Scaled time: with Time.timeScale 0 nothing falls due. A repeating invoke runs at most once a frame.
        static void RunInvokes()
        {
            foreach (Invocation invocation in listInvokes.ToArray())
            {
                if (invocation.bCancelled || invocation.owner.bDestroyed || Time.fTime < invocation.fDue - fEpsilon) continue;
                if (invocation.fRate > 0)
                {
                    while (invocation.fDue <= Time.fTime + fEpsilon) invocation.fDue += invocation.fRate;
                }
                else
                {
                    invocation.bCancelled = true;
                }
                MethodInfo method = FindMethod(invocation.owner.GetType(), invocation.strMethod);
                if (method != null) Execute(method, invocation.owner, null);
                else Print("error: Invoke " + invocation.strMethod + " not found on " + invocation.owner.name);
            }
            listInvokes.RemoveAll(i => i.bCancelled || i.owner.bDestroyed);
        }
    }
}

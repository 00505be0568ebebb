using System.Collections.Generic;
using System;
using UnityEngine;
using System.Reflection;
using Galroza.Utils;

/// <summary>
///     Handles a state machine using an enumerated state.
///     Attempts to find Update_STATENAME and LateUpdate_STATENAME for each state, with StateMachine auto-calling these methods
///     Also attempts to find Enter_STATENAME and Exit_STATENAME, where STATENAME is the name of the state
///     Do not use the following method names: Enter, LateUpdate, Exit, Update
/// </summary>
namespace Galroza.Utils
{
    /// <summary>
    /// Handlers are looked up by reflection once, at construction, for each enum member. A missing
    /// handler stays null and is skipped. Handlers take no parameters.
    /// </summary>
    public class StateMachine<T> where T : struct, System.IConvertible
    {
        private struct StateInfo
        {
            public MethodInfo m_updateHandler;
            public MethodInfo m_lateUpdateHandler;
            public MethodInfo m_enterHandler;
            public MethodInfo m_exitHandler;

            public Dictionary<string, MethodInfo> m_extendedMethods;
        }

        /// <summary>
        /// All three start at the value-0 member. Because m_stateStarted is false, the first
        /// UpdateStateChanges runs the value-0 Exit handler, then enters the pending state.
        /// </summary>
        private T m_pendingState = default(T);
        private T m_state = default(T);
        private T m_previousState = default(T);
        private Dictionary<T, StateInfo> m_stateHandlers;
        private float m_timeInState;

        private bool m_retriggerIfSame;
        private bool m_stateStarted;

        private object m_stateclass;

        // pre allocate an array to pass the parameter data
        private object[] m_parameterList = new object[1]; // only support 1 parameter

        #region Public Methods

        public StateMachine(object stateclass)
        {
            if (!typeof(T).IsEnum)
            {
                throw new System.ArgumentException("T must be an enumerated type");
            }

            // save off the class
            m_stateclass = stateclass;

            // fetch the type of stateclass
            Type classType = m_stateclass.GetType();

            // go through all enums
            m_stateHandlers = new Dictionary<T, StateInfo>();
            foreach (T val in System.Enum.GetValues(typeof(T)))
            {
                StateInfo stateinfo;
                // GetMethod throws AmbiguousMatchException if a handler name is overloaded, so
                // keep one method per name.
                stateinfo.m_enterHandler = classType.GetMethod("Enter_" + System.Enum.GetName(typeof(T), val), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                stateinfo.m_updateHandler = classType.GetMethod("Update_" + System.Enum.GetName(typeof(T), val), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                stateinfo.m_lateUpdateHandler = classType.GetMethod("LateUpdate_" + System.Enum.GetName(typeof(T), val), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                stateinfo.m_exitHandler = classType.GetMethod("Exit_" + System.Enum.GetName(typeof(T), val), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                stateinfo.m_extendedMethods = null;
                m_stateHandlers.Add(val, stateinfo);
            }
        }

        public void RegisterExtendedMethod(string name)
        {
            // fetch the type of stateclass
            Type classType = m_stateclass.GetType();

            // go through all enums
            foreach (T val in System.Enum.GetValues(typeof(T)))
            {
                HLAssert.True(m_stateHandlers.ContainsKey(val) == true, $"val {val} should exist in m_stateHandlers");
                // StateInfo is a struct, so this is a copy. It must be written back into the
                // dictionary for the change to persist.
                StateInfo stateInfo = m_stateHandlers[val]; // need to make temp copy here...

                if (stateInfo.m_extendedMethods == null)
                {
                    stateInfo.m_extendedMethods = new Dictionary<string, MethodInfo>();
                }

                // Registering the same name twice throws from Dictionary.Add. A state without that
                // method gets a null entry and is skipped on call.
                stateInfo.m_extendedMethods.Add(name, classType.GetMethod(name + "_" + System.Enum.GetName(typeof(T), val), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                m_stateHandlers[val] = stateInfo;
            }
        }



        public void CallExtendedMethod(string name, object parameter)
        {
            // need to call override in current state
            StateInfo info = m_stateHandlers[m_state];
            // The name must already be registered. A null parameter invokes with no arguments,
            // which suits a parameterless method.
            if (info.m_extendedMethods != null && info.m_extendedMethods[name] != null)
            {
                m_parameterList[0] = parameter;
                info.m_extendedMethods[name].Invoke(m_stateclass, (parameter != null) ? m_parameterList : null);
            }
        }

        public R CallExtendedMethod<R>(string name, out bool validResult, object parameter)
        {
            // need to call override in current state
            StateInfo info = m_stateHandlers[m_state];
            if (info.m_extendedMethods != null && info.m_extendedMethods[name] != null)
            {
                // validResult is true only when the current state has the method. Otherwise R's
                // default is returned.
                HLAssert.True(info.m_extendedMethods[name].ReturnType.Equals(typeof(R)) == true, $"return type doesn't match generic: Return type {info.m_extendedMethods[name].ReturnType.Name} - Generic {typeof(R).Name}");
                validResult = true;
                m_parameterList[0] = parameter;
                return (R)info.m_extendedMethods[name].Invoke(m_stateclass, (parameter != null) ? m_parameterList : null);
            }

            validResult = false;
            return default(R);
        }

        public T getState() { return m_state; }
        public T getPreviousState() { return m_previousState; }
        public float getTimeInState() { return m_timeInState; }

        /**
         * retriggerIfSame - should the state retrigger if it is the same
         */
        public void SetState (T newState, bool retriggerIfSame)
        {
            // Nothing changes until UpdateStateChanges runs, and a later SetState before then
            // replaces this request.
            m_pendingState = newState;
            m_retriggerIfSame = retriggerIfSame;
        }

        public bool HasPendingState ()
        {
            // A pending retrigger to the same state reports false here.
            return !m_state.Equals(m_pendingState);
        }

        public void UpdateStateChanges()
        {
            // A transition runs on a different pending state, on a requested retrigger, or on the
            // first call.
            if (!m_state.Equals(m_pendingState) || m_retriggerIfSame || !m_stateStarted)
            {
                // Exit runs before m_state changes, so it still sees the old state. Enter sees the
                // new state, with the old one in getPreviousState.
                if (m_stateHandlers[m_state].m_exitHandler != null)
                {
                    m_stateHandlers[m_state].m_exitHandler.Invoke(m_stateclass, null);
                }

                m_previousState = m_state;
                m_state = m_pendingState;
                m_timeInState = 0.0f;

                m_retriggerIfSame = false;

                if (m_stateHandlers[m_state].m_enterHandler != null)
                {
                    m_stateHandlers[m_state].m_enterHandler.Invoke(m_stateclass, null);
                }
                m_stateStarted = true;
            }
        }

        public void Update ()
        {
            // increment time
            m_timeInState += Time.deltaTime;

            // update the state machine
            if (m_stateHandlers[m_state].m_updateHandler != null)
            {
                m_stateHandlers[m_state].m_updateHandler.Invoke(m_stateclass, null);
            }
        }

        public void LateUpdate()
        {
            if (m_stateHandlers[m_state].m_lateUpdateHandler != null)
            {
                m_stateHandlers[m_state].m_lateUpdateHandler.Invoke(m_stateclass, null);
            }
        }
        #endregion


    }
}

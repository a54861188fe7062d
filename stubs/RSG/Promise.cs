// Replacement for the RSG promise library doing the real work: Promise and Promise<T> with Resolve,
// Reject, Then, Catch and Done. Synchronous: settling a promise runs the handlers attached so far at
// once, and a handler attached to a settled promise runs at once. A callback that returns a promise is
// waited for; a rejection (or an exception thrown by a callback) skips the Then callbacks down the chain
// to the next Catch, whose handler lets the chain go on. A rejection that reaches Done is logged through
// UnityEngine.Debug.LogException; one that reaches no Catch or Done is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RSG
{
    /// <summary>A promise without a value.</summary>
    public class Promise
    {
        private List<Action> waiting = new List<Action>();
        private Exception rejection;

        internal bool IsSettled
        {
            get { return waiting == null; }
        }

        public void Resolve()
        {
            Settle(null);
        }

        public void Reject(Exception ex)
        {
            Settle(ex ?? new Exception("The promise was rejected with no exception."));
        }

        private void Settle(Exception ex)
        {
            if (IsSettled)
            {
                throw new InvalidOperationException("The promise is already " + (rejection == null ? "resolved." : "rejected."));
            }
            rejection = ex;
            List<Action> handlers = waiting;
            waiting = null;
            foreach (Action handler in handlers)
            {
                handler();
            }
        }

        /// <summary>Runs onResolved or onRejected once the promise is settled (at once if it is).</summary>
        internal void On(Action onResolved, Action<Exception> onRejected)
        {
            Action handler = () =>
            {
                if (rejection == null)
                {
                    onResolved();
                }
                else
                {
                    onRejected(rejection);
                }
            };
            if (IsSettled)
            {
                handler();
            }
            else
            {
                waiting.Add(handler);
            }
        }

        /// <summary>Runs callback; its result goes to next, an exception it throws to fail.</summary>
        internal static void Run<R>(Func<R> callback, Action<R> next, Action<Exception> fail)
        {
            R result;
            try
            {
                result = callback();
            }
            catch (Exception ex)
            {
                fail(ex);
                return;
            }
            next(result);
        }

        internal static Func<bool> NoResult(Action callback)
        {
            return () =>
            {
                callback();
                return true;
            };
        }

        public Promise Then(Action onResolved)
        {
            var next = new Promise();
            On(() => Run(NoResult(onResolved), _ => next.Resolve(), next.Reject), next.Reject);
            return next;
        }

        /// <summary>The returned promise settles as the callback's promise does.</summary>
        public Promise Then(Func<Promise> onResolved)
        {
            var next = new Promise();
            On(() => Run(onResolved, p => p.On(next.Resolve, next.Reject), next.Reject), next.Reject);
            return next;
        }

        /// <summary>Handles a rejection; the returned promise then resolves.</summary>
        public Promise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            On(next.Resolve, ex => Run(NoResult(() => onRejected(ex)), _ => next.Resolve(), next.Reject));
            return next;
        }

        /// <summary>Ends a chain: a rejection that reaches it is logged.</summary>
        public void Done(Action onResolved)
        {
            On(() => Run(NoResult(onResolved), _ => { }, Debug.LogException), Debug.LogException);
        }
    }

    /// <summary>A promise of a value of type T.</summary>
    public class Promise<T>
    {
        private readonly Promise settled = new Promise();
        private T value;

        public void Resolve(T value)
        {
            if (!settled.IsSettled)
            {
                this.value = value;
            }
            settled.Resolve();
        }

        public void Reject(Exception ex)
        {
            settled.Reject(ex);
        }

        internal void On(Action<T> onResolved, Action<Exception> onRejected)
        {
            settled.On(() => onResolved(value), onRejected);
        }

        public Promise Then(Action<T> onResolved)
        {
            var next = new Promise();
            On(v => Promise.Run(Promise.NoResult(() => onResolved(v)), _ => next.Resolve(), next.Reject), next.Reject);
            return next;
        }

        /// <summary>A callback that returns a value transforms the promise into a promise of that value.</summary>
        public Promise<R> Then<R>(Func<T, R> onResolved)
        {
            var next = new Promise<R>();
            On(v => Promise.Run(() => onResolved(v), next.Resolve, next.Reject), next.Reject);
            return next;
        }

        /// <summary>The returned promise settles as the callback's promise does, with its value.</summary>
        public Promise<R> Then<R>(Func<T, Promise<R>> onResolved)
        {
            var next = new Promise<R>();
            On(v => Promise.Run(() => onResolved(v), p => p.On(next.Resolve, next.Reject), next.Reject), next.Reject);
            return next;
        }

        /// <summary>
        /// Waits for the callback's promise; the returned promise then resolves with this promise's
        /// value, so a following Then gets the same value again.
        /// </summary>
        public Promise<T> Then(Func<T, Promise> onResolved)
        {
            var next = new Promise<T>();
            On(v => Promise.Run(() => onResolved(v), p => p.On(() => next.Resolve(v), next.Reject), next.Reject), next.Reject);
            return next;
        }

        /// <summary>Handles a rejection; the returned promise then resolves with default(T).</summary>
        public Promise<T> Catch(Action<Exception> onRejected)
        {
            var next = new Promise<T>();
            On(next.Resolve, ex => Promise.Run(Promise.NoResult(() => onRejected(ex)), _ => next.Resolve(default(T)), next.Reject));
            return next;
        }

        /// <summary>Ends the chain: a rejection, or an exception from onResolved, is logged.</summary>
        public void Done(Action<T> onResolved)
        {
            Done(onResolved, Debug.LogException);
        }

        /// <summary>Ends the chain: a rejection goes to onRejected; an exception from onResolved is logged.</summary>
        public void Done(Action<T> onResolved, Action<Exception> onRejected)
        {
            On(v => Promise.Run(Promise.NoResult(() => onResolved(v)), _ => { }, Debug.LogException), onRejected);
        }
    }
}

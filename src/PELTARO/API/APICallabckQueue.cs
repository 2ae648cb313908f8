/*
 * Holds callbacks in registration order and releases one per Invoke or Deque call, so results that
 * each trigger an Invoke are paired with callbacks first-in, first-out; the two-parameter variant
 * keeps an extra value alongside each callback.
 */
using System.Collections.Generic;
using System;

namespace PELTARO.API
{
    /// <summary>
    /// 给Api回调队列使用，用于同步多次api调用，但有运行顺序的情况，比如：每次api调用都有一个回调函数，但回调函数之间又有顺序依赖，就可以使用它来同步执行
    /// </summary>
    public class APICallabckQueue<T>
    {
        public Queue<T> m_queue = new Queue<T>();

        public void ResisterCallback(T callback) { 
            m_queue.Enqueue(callback);
        }

        public void Invoke(Action<T> callback) {
            if (m_queue.Count == 0) return;
            // The entry is removed before the handler is checked for null, so an Invoke with a
            // null handler still uses up one queued callback.
            var temp = m_queue.Dequeue();
            if (callback == null) { 
                return;
            }

            if (temp == null) return;
            callback(temp);
        }
    }

    public class APICallabckQueue<T, E> {
        public Queue<(T, E)> m_queue = new Queue<(T, E)>();

        public void ResisterCallback(T callback, E extra = default) {
            m_queue.Enqueue((callback, extra));
        }

        public (T, E) Deque() {
            // An empty queue yields a default tuple instead of throwing.
            if (m_queue.Count == 0) return default;
            return m_queue.Dequeue();
        }

        public void Invoke(Action<T, E> callback)
        {
            if (m_queue.Count == 0) return;
            var temp = m_queue.Dequeue();
            if (callback == null)
            {
                return;
            }

            callback(temp.Item1, temp.Item2);
        }
    }
}

/*
 * Queues actions onto the thread that owns the given synchronizing object without waiting for
 * them. If there is no such object, the actions are dropped.
 */
using System;
using System.ComponentModel;

namespace garviNo.Helpers
{
    public class UiSynchronize
    {
        private readonly ISynchronizeInvoke _sync;

        public UiSynchronize(ISynchronizeInvoke sync)
        {
            _sync = sync;
        }
        public void Execute(Action action)
        {
            if (_sync == null)
                return;

            _sync.BeginInvoke(action, null);
        }
    }
}

using System;

namespace DrasaRa.Bathyscapher
{
    public static class RxUtils
    {
        /// <summary>
        /// Disposes the subscription, if any, and sets it to null.
        /// </summary>
        public static void SafeUnsubscribe<T>(ref T disposable) where T : class, IDisposable
        {
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = null;
            }
        }
    }
}

using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// Hands out locks that serialize work across processes on this device. Dispose the result to
/// release the lock.
/// </summary>
public class CrossProcessLockFactory
{
    private static int DefaultTimoutInMinutes = 2;

    public static IDisposable CreateCrossProcessLock()
    {
        return new ProcessLock(TimeSpan.FromMinutes(CrossProcessLockFactory.DefaultTimoutInMinutes));
    }

    public static IDisposable CreateCrossProcessLock(TimeSpan timespan)
    {
        return new ProcessLock(timespan);
    }
}

public class ProcessLock : IDisposable
{
    private string MutexName;
    private Mutex _globalMutex;
    private bool _owned;

    public ProcessLock(TimeSpan timeToWait)
    {
        // The name is the device identifier, so every process on the device shares the same mutex.
        MutexName = SystemInfo.deviceUniqueIdentifier;
        try
        {
            // If this call created the mutex, it already owns it and no wait is needed.
            _globalMutex = new Mutex(true, MutexName, out _owned);

            if (!_owned)
            {
                //it already existed, we need to wait, so other already banned process can finish its task
                //so the request should time out in the end
                
                try
                {
                    // On timeout WaitOne returns false, and the constructor throws rather than
                    // return a lock it does not own.
                    _owned = _globalMutex.WaitOne(timeToWait);
                    if (!_owned)
                    {
                        _globalMutex.Close();
                        throw new TimeoutException("Timed out waiting for the cross-process lock.");
                    }
                }
                catch (AbandonedMutexException ex)
                {
                    // this can happen some other process took the mutex and ended without releasing it
                    // in which case, make sure to take it!
                    Debug.LogWarning("CrossProcessLockFactory: Adopting abandoned mutex => " + ex.Message);
                    // The thread that receives AbandonedMutexException does own the mutex, so it
                    // must still be released.
                    _owned = true;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("CrossProcessLockFactory: " + ex.Message);
            throw;
        }
    }

    public void Dispose()
    {
        if (_owned)
        {
            // A Mutex can only be released by its owning thread, so Dispose must run on the thread
            // that built the lock.
            _globalMutex.ReleaseMutex();
        }
        _globalMutex = null;
    }
}

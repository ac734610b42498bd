/*
 * Delegate types for asynchronous work on a data object and for its completion, which also
 * receives any exception.
 */
using System;

namespace NETCommon
{
    public delegate void AsyncOpFunctionDelegate(object data);
    public delegate void SimpleAsyncTaskDelegate(object data);
    public delegate void AsyncOpFinishedDelegate(object data, Exception ex);
}

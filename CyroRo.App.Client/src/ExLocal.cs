/*
 * Builds the client's ApplicationException instances with messages formatted from ExLocalRes
 * resources. Each method throws the exception itself instead of returning it, so a caller's throw
 * statement is left through this throw. The task ids are placed into the message with
 * string.Format, which calls their ToString.
 */
using System;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
#warning reviewed 2010-04-07

namespace CyroRo.App
{
  internal sealed class ExLocal
  {
    internal static Exception Factory_NoLogic(string callerName)
    {
      throw new ApplicationException(string.Format(ExLocalRes.Factory_NoLogic, callerName));
    }
    internal static Exception Factory_Disposed(string callerName)
    {
      throw new ApplicationException(string.Format(ExLocalRes.Factory_Disposed, callerName));
    }

    internal static Exception TaskTreeView_MissingNode(RaldalorInt taskId)
    {
      throw new ApplicationException(string.Format(ExLocalRes.TaskTreeView_MissingNode, taskId));
    }
    internal static Exception TaskTreeView_NoDeletingNodeInMapper(RaldalorInt taskId)
    {
      throw new ApplicationException(string.Format(ExLocalRes.TaskTreeView_NoDeletingNodeInMapper, taskId));
    }

    internal static Exception AdapterStatistics_ControlsNotInitialized()
    {
      throw new ApplicationException(ExLocalRes.AdapterStatistics_ControlsNotInitialized);
    }
  }
}

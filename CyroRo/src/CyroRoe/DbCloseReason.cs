/*
 * Says why a database closes: a plain close, an application quit or a system shutdown.
 */
namespace CyroRoe
{
  internal enum DbCloseReason
  {
    DatabaseClose = 0,
    ApplicationQuit = 1,
    SystemShutdown = 2,
  }
}

/*
 * Adapts a LazyLogger to the ISecAppLogger interface by forwarding each Debug, Info and Warn call
 * unchanged, including the overload that takes an exception.
 */
using System;
using AlviRel.Log;

namespace AlviRel.Agent.SecureApp
{
  internal sealed class SecAppLoggerAdapter : ISecAppLogger
  {
    private readonly LazyLogger _logger;

    /// <summary>
    /// A null logger fails here, at construction, rather than at the first log call.
    /// </summary>
    public SecAppLoggerAdapter(LazyLogger logger)
    {
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void Debug(string message) => _logger.Debug(message);
    public void Info(string message) => _logger.Info(message);
    public void Warn(string message) => _logger.Warn(message);
    public void Warn(Exception exception, string message) => _logger.Warn(exception, message);
  }
}

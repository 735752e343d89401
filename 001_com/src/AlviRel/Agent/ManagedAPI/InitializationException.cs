/*
 * Signals that a required runtime reflection member was not found, with a fixed message prefix.
 */
using System;
using System.Security.Cryptography;

namespace AlviRel.Agent.ManagedAPI {
	class InitializationException : Exception {
		public InitializationException(string reason) : base("Managed API Initialization Exception: " + reason) { }
	}
}

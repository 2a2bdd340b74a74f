/*
 * Declares nine exception types, each deriving from WipDmException and adding no state or behavior
 * of its own. Every constructor passes the given WipDmError and HttpResponseMessage, plus the
 * optional message and inner exception, straight to the base constructor with the same parameters.
 * Because the types are distinct, a catch block can handle one failure kind on its own, while a
 * catch on WipDmException still receives any of them.
 */
using System;
using System.Net.Http;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
	/// <summary>
	/// Lets callers catch an invalid-URN failure apart from other WipDm errors; the error and
	/// response stay reachable through the base type.
	/// </summary>
	public class InvalidUrnException : WipDmException
	{
		/// <summary>
		/// The shortest overload passes no message, so the text comes from the base constructor.
		/// </summary>
		public InvalidUrnException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public InvalidUrnException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public InvalidUrnException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// Marks a failure about a job that does not exist; the three constructor overloads follow the
	/// same pattern as every other type here.
	/// </summary>
	public class JobDoesNotExistException : WipDmException
	{
		public JobDoesNotExistException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public JobDoesNotExistException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public JobDoesNotExistException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// A separate type for a locked lineage, so handlers can tell it apart from
	/// LineageNotFoundException and ResourceLockedException.
	/// </summary>
	public class LineageLockedException : WipDmException
	{
		public LineageLockedException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public LineageLockedException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public LineageLockedException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	public class LineageNotFoundException : WipDmException
	{
		public LineageNotFoundException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public LineageNotFoundException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public LineageNotFoundException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// Marks a failed lock request, as distinct from the resource or lineage already being locked.
	/// </summary>
	public class LockRequestException : WipDmException
	{
		public LockRequestException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public LockRequestException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public LockRequestException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// Lets a caller react to a name clash, for example by choosing another name, without parsing
	/// the error.
	/// </summary>
	public class NameAlreadyExistsException : WipDmException
	{
		public NameAlreadyExistsException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public NameAlreadyExistsException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public NameAlreadyExistsException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	public class ResourceLockedException : WipDmException
	{
		public ResourceLockedException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public ResourceLockedException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public ResourceLockedException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// Raised with the same error and response pair as the other types; only the type name sets it
	/// apart.
	/// </summary>
	public class StorageNodeDoesNotExistException : WipDmException
	{
		public StorageNodeDoesNotExistException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public StorageNodeDoesNotExistException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public StorageNodeDoesNotExistException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}

	/// <summary>
	/// Marks a failure about a version that could not be found; it has the same three constructor
	/// overloads as the other types.
	/// </summary>
	public class VersionNotFoundException : WipDmException
	{
		public VersionNotFoundException(WipDmError error, HttpResponseMessage input) : base(error, input) { }

		public VersionNotFoundException(WipDmError error, HttpResponseMessage input, string message) : base(error, input, message) { }

		public VersionNotFoundException(WipDmError error, HttpResponseMessage input, string message, Exception innerException) : base(error, input, message, innerException) { }
	}
}

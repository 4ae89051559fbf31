using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
	/// <summary>
	/// The start-up state that InitializeLanguageSupport and its steps take by pointer. Its first
	/// slot is the handle of the message that a failed start reports.
	/// </summary>
	internal struct LanguageSupport
	{
		internal gcroot _msg;
	}

	/// <summary>
	/// A slot that holds a GCHandle to a managed string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct gcroot
	{
	}

	/// <summary>
	/// How far a start-up step has come.
	/// </summary>
	internal enum Progress
	{
		NotStarted,
		Started,
		Finished
	}

	/// <summary>
	/// Marks this module, so that its handle can be found.
	/// </summary>
	internal class ThisModule
	{
	}
}

#pragma warning disable 1591

using System.Runtime.InteropServices;
using System;

namespace Steamworks {
	public enum AudioPlayback_Status : int
	{
		AudioPlayback_Undefined = 0,
		AudioPlayback_Playing = 1,
		AudioPlayback_Paused = 2,
		AudioPlayback_Idle = 3,
	};

	/// <summary>
	/// Pack = 8 with sequential layout fixes each field's offset, so reordering or resizing fields
	/// changes the struct layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct CallbackMsg_t {
		public int m_hSteamUser; // Specific user to whom this callback applies.
		public int m_iCallback; // Callback identifier.  (Corresponds to the k_iCallback enum in the callback structure.)
		public IntPtr m_pubParam; // Points to the callback structure
		public int m_cubParam; // Size of the data pointed to by m_pubParam
	};
}

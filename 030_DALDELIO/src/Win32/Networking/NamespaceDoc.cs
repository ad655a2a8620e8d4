namespace DALDELIO.Win32.Networking {
/// <summary><p>
/// Win32 networking wrapper library 
/// </p></summary>
/// <remarks><p> 
/// A library that attempts to wrap the functionality 
/// of the Win32 API for perform network based calls and operations.</p>
/// </remarks>
class NamespaceDoc {}

}

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Core
{
  /// <summary>
  /// Local COM declaration of Office's Font2, matched by its Guid. Only the members used here are
  /// declared.
  /// </summary>
  [ComImport]
  [Guid("000c039a-0000-0000-c000-000000000046")]
  [TypeIdentifier]
  public interface Font2 : _IMsoDispObj
  {
    /// <summary>
    /// The DispId values pick which COM member is called. Changing one reads a different property.
    /// </summary>
    [DispId(3)]
    MsoTriState Italic
    {
      // No managed body exists: the runtime forwards these calls to the COM object.
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [DispId(3)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [DispId(3)]
      set;
    }

    /// <summary>
    /// Size is in points.
    /// </summary>
    [DispId(9)]
    float Size
    {
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [DispId(9)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [DispId(9)]
      [param: In]
      set;
    }

    /// <summary>
    /// The name is marshalled as a BSTR, so the runtime converts it to and from a managed string.
    /// </summary>
    [DispId(30)]
    string Name
    {
      [DispId(30)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [param: In]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [DispId(30)]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// The font used for complex scripts, separate from Name.
    /// </summary>
    [DispId(32)]
    string NameComplexScript
    {
      [return: MarshalAs(UnmanagedType.BStr)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [DispId(32)]
      get;
      [param: In]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: MarshalAs(UnmanagedType.BStr)]
      [DispId(32)]
      set;
    }
  }
}

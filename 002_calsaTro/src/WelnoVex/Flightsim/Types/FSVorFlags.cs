/*
 * Wraps one byte of flag bits, where each property reads or writes one bit position through the
 * Flags helper and Bgl exposes the raw byte. DMEOnly is inverted relative to position 0, while the
 * others map positions 2 to 5 directly.
 */
using System;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Types
{
  /// <summary>
  /// FS Versions 4,5 & 6 VOR flags
  /// </summary>
  public class FSVorFlags
  {
    private Flags flags = new Flags();
    private byte data;

    [System.ComponentModel.ReadOnly(true)]
    public byte Bgl
    {
      get { return data; }
      set { data = value; }
    }

    /// <summary>
    /// True when position 0 is clear; setting it true clears that bit.
    /// </summary>
    public bool DMEOnly
    {
      get { return !flags.Get(data, 0); }
      set { flags.Set(ref data, 0, !value); }
    }

    public bool Backcourse
    {
      get { return flags.Get(data, 2); }
      set { flags.Set(ref data, 2, value); }
    }

    public bool GlideSlope
    {
      get { return flags.Get(data, 3); }
      set { flags.Set(ref data, 3, value); }
    }

    public bool DMEPresent
    {
      get { return flags.Get(data, 4); }
      set { flags.Set(ref data, 4, value); }
    }

    public bool NAV
    {
      get { return flags.Get(data, 5); }
      set { flags.Set(ref data, 5, value); }
    }
  }
}

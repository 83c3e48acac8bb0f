// The device program (stubs/Device) drives the phone's side of this stand-in.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Device")]

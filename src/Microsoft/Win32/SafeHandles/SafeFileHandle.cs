// Stand-in for Mono's (Xamarin.Android's) SafeFileHandle, which the app's views hold for their dispose pattern: there, as on
// Windows, handle 0 is no handle and closing it closes nothing. (.NET on Linux takes 0 for stdin and closes it, and then
// whatever socket the system gives fd 0 next: a table's or the server's.)
using System;

namespace Microsoft.Win32.SafeHandles
{
    public sealed class SafeFileHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeFileHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle() => true;
    }
}

/*
 * Stand-in for the two kernel32.dll calls that ZenvoRioLib makes, which exist
 * only on Windows (built as libkernel32.so for the tests). There is no WOW64
 * file-system redirection here, so both do nothing and report success.
 */

int Wow64DisableWow64FsRedirection(void **OldValue)
{
    return 1;
}

int Wow64RevertWow64FsRedirection(void *OldValue)
{
    return 1;
}

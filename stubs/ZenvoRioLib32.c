/*
 * Stand-in for the vendor's ZenvoRioLib32.dll, the native library that installs
 * the ZenvoRio audio driver on Windows and can't be had here. It lets the jobs
 * of ZenvoRioLib run in the tests (built as libZenvoRioLib32.so).
 *
 * The folder that each export is handed stands for the machine: CxPreInstall,
 * CxInstall, CxUninstall and VerifyDevicePresent return the number written in
 * the file of their own name in that folder, or 1 (success) where there is no
 * such file; GetSupportedSSIDs copies the text of SupportedSSIDs.txt.
 */
#include <stdio.h>

#define RETURN_CODE_SUCCESS 1
#define RETURN_CODE_ERROR 3
#define SUPPORTED_SSIDS_BUFFER_SIZE 10000 /* the size of the buffer that ZenvoRioLib hands in */

static FILE *OpenInFolder(const char *InstalledPath, const char *FileName)
{
    char FullName[4096];

    snprintf(FullName, sizeof(FullName), "%s/%s", InstalledPath, FileName);
    return fopen(FullName, "r");
}

static unsigned int ResultOf(const char *InstalledPath, const char *ExportName)
{
    unsigned int ret = RETURN_CODE_SUCCESS;
    FILE *f = OpenInFolder(InstalledPath, ExportName);

    if (f != NULL)
    {
        if (fscanf(f, "%u", &ret) != 1)
        {
            ret = RETURN_CODE_ERROR;
        }
        fclose(f);
    }
    return ret;
}

unsigned int CxPreInstall(const char *InstalledPath)
{
    return ResultOf(InstalledPath, "CxPreInstall");
}

unsigned int CxInstall(const char *InstalledPath)
{
    return ResultOf(InstalledPath, "CxInstall");
}

unsigned int CxUninstall(const char *InstalledPath)
{
    return ResultOf(InstalledPath, "CxUninstall");
}

unsigned int VerifyDevicePresent(const char *InstalledPath)
{
    return ResultOf(InstalledPath, "VerifyDevicePresent");
}

unsigned int GetSupportedSSIDs(const char *InstalledPath, unsigned char *SupportedSSIDs, int *bufSize)
{
    FILE *f = OpenInFolder(InstalledPath, "SupportedSSIDs.txt");

    *bufSize = 0;
    if (f == NULL)
    {
        return RETURN_CODE_ERROR;
    }
    *bufSize = (int)fread(SupportedSSIDs, 1, SUPPORTED_SSIDS_BUFFER_SIZE, f);
    fclose(f);
    return RETURN_CODE_SUCCESS;
}

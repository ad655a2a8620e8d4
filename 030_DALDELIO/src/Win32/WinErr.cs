namespace DALDELIO.Win32 {
    using System;

    /// <summary>
    /// Exception that carries the native return code and the API name. The message puts the name
    /// first, as in "Open() = 2: not found".
    /// </summary>
    public class WinErr : Exception {
        public const int ERR_OUT_OF_MEMORY   = 0;
        public const int ERR_FILE_NOT_FOUND  = 2;
        public const int ERR_PATH_NOT_FOUND  = 3;
        public const int ERR_BAD_FORMAT      = 11;

        public const int SE_SUCCESS              = -1;
        public const int SE_ERROR                = -1;
        /// <summary>
        /// Several of these values coincide with the ERR_ codes above; file not found is 2 and path
        /// not found is 3 in both sets.
        /// </summary>
        public const int SE_ERR_ACCESSDENIED     = 5;   // access denied
        public const int SE_ERR_ASSOCINCOMPLETE  = 27;  // name/assoc not complete
        public const int SE_ERR_DDEBUSY          = 30;  // DDE busy
        public const int SE_ERR_DDEFAIL          = 29;  // DDE transaction failed
        public const int SE_ERR_DDETIMEOUT       = 28;  // DDE transaction timed out
        public const int SE_ERR_DLLNOTFOUND      = 32;  // dll not found
        public const int SE_ERR_FNF              = 2;   // file not found
        public const int SE_ERR_NOASSOC          = 31;  // no association for file
        public const int SE_ERR_OOM              = 8;   // out of memory
        public const int SE_ERR_PNF              = 3;   // path not found
        public const int SE_ERR_SHARE            = 26;  // sharing violation
        
        public readonly int  Rc;
        public readonly string  ApiName;

        public WinErr(int rc, string api, string msg) : base(string.Format("{1}() = {0}: {2}", rc, api, msg)) {
            this.Rc = rc;
            this.ApiName = api;
        }

        public WinErr(int rc, string api) : base(string.Format("{1}() = {0}", rc, api)) {
            this.Rc = rc;
            this.ApiName = api;
        }
    }
}

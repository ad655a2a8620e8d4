using DALDELIO;
using DALDELIO.App;
using DALDELIO.IO;
using LR.Security;

namespace Shell.NET.Basename {
     class NamespaceDoc { }
}

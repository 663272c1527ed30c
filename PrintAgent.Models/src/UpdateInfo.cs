/*
 * Holds two strings, a version and an installer path, with no parsing or checks.
 */
using System;

namespace PrintAgent.Models
{
    public class UpdateInfo
    {
        public UpdateInfo()
        { }
        public String Version { get; set; }
        public String InstallerPath { get; set; }
        
    }
}

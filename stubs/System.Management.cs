// A stand-in for WMI, which System.Management reaches only on Windows. Off Windows the build
// compiles this file in place of the package: it answers the program's two queries,
// Win32_Processor and Win32_BIOS, from what Linux shows of this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Intrinsics.X86;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // The query has the form "SELECT * FROM <class>".
            string[] words = queryString.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string className = words[words.Length - 1];
            List<ManagementObject> objects = new List<ManagementObject>();

            if (className == "Win32_Processor")
            {
                ManagementObject processor = new ManagementObject();
                // 3 is WMI's ProcessorType for a central processor.
                processor.Properties["ProcessorType"] = (ushort)3;
                processor.Properties["ProcessorId"] = GetProcessorId();
                objects.Add(processor);
            }
            else if (className == "Win32_BIOS")
            {
                string vendorPath = "/sys/class/dmi/id/bios_vendor";
                string versionPath = "/sys/class/dmi/id/bios_version";
                if (File.Exists(vendorPath) && File.Exists(versionPath))
                {
                    ManagementObject bios = new ManagementObject();
                    bios.Properties["Manufacturer"] = File.ReadAllText(vendorPath).Trim();
                    bios.Properties["Version"] = File.ReadAllText(versionPath).Trim();
                    objects.Add(bios);
                }
            }

            return new ManagementObjectCollection(objects);
        }

        private static string GetProcessorId()
        {
            if (X86Base.IsSupported)
            {
                // WMI gives CPUID leaf 1 as EDX then EAX, each as 8 hex digits.
                (int Eax, int Ebx, int Ecx, int Edx) cpuId = X86Base.CpuId(1, 0);
                return cpuId.Edx.ToString("X8") + cpuId.Eax.ToString("X8");
            }

            return File.ReadAllText("/sys/devices/system/cpu/cpu0/regs/identification/midr_el1").Trim();
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return Properties[propertyName]; }
        }
    }
}

/*
 * Reads processor and BIOS details through WMI, joins them into one string, and turns that string
 * into a hex HMAC-SHA256 digest that is shown as the machine's hardware ID. Main prints the ID,
 * then can check a pasted ID against it using a case-insensitive comparison.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace HWIDDumper
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.DarkRed;

            Console.WriteLine(@"
██╗  ██╗██╗    ██╗██╗██████╗     ██████╗ ██╗   ██╗███╗   ███╗██████╗ ███████╗██████╗ 
██║  ██║██║    ██║██║██╔══██╗    ██╔══██╗██║   ██║████╗ ████║██╔══██╗██╔════╝██╔══██╗
███████║██║ █╗ ██║██║██║  ██║    ██║  ██║██║   ██║██╔████╔██║██████╔╝█████╗  ██████╔╝
██╔══██║██║███╗██║██║██║  ██║    ██║  ██║██║   ██║██║╚██╔╝██║██╔═══╝ ██╔══╝  ██╔══██╗
██║  ██║╚███╔███╔╝██║██████╔╝    ██████╔╝╚██████╔╝██║ ╚═╝ ██║██║     ███████╗██║  ██║
╚═╝  ╚═╝ ╚══╝╚══╝ ╚═╝╚═════╝     ╚═════╝  ╚═════╝ ╚═╝     ╚═╝╚═╝     ╚══════╝╚═╝  ╚═╝
                                                                                     ");

            string hardwareId = GetHardwareID();
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Generated HWID: " + hardwareId);

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("\nDo you want to compare HWIDs with another one? (Y/N): ");
            // ReadKey takes a single key press without Enter; uppercasing it lets 'y' count as
            // yes, and any other key skips the comparison.
            char userChoice = char.ToUpper(Console.ReadKey().KeyChar);
            if (userChoice == 'Y')
            {
                Console.WriteLine("\nEnter the other HWID to compare: ");
                string otherHWID = Console.ReadLine();
                if (CompareHWIDs(hardwareId, otherHWID))
                {
                    Console.ForegroundColor = ConsoleColor.DarkGreen;
                    Console.WriteLine("HWIDs match!");
                    Console.ForegroundColor = ConsoleColor.DarkYellow;
                    Console.WriteLine("Send this to the appropative discord server/telegram or other where you paid to activate your product.");
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("HWIDs do not match.");
                    Console.ForegroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine("Contact Support if needed!");
                }
            }
            // Waits for Enter so the console stays open after the output.
            Console.ReadLine();
        }

        static string HashingHardwareID(string toHash)
        {
            // The key is the ASCII bytes of a fixed string, so the same hardware gives the same ID
            // on every run.
            byte[] secretKey = Encoding.ASCII.GetBytes("YOUR_HMAC_SECRET_KEY");
            using (HMACSHA256 hmac = new HMACSHA256(secretKey))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(toHash));
                // BitConverter turns the 32 digest bytes into "AB-CD-..." form; removing the
                // dashes and lowercasing gives 64 lowercase hex characters.
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }

        static string GetHardwareID()
        {
            ManagementObjectSearcher processorSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
            ManagementObjectCollection processorCollection = processorSearcher.Get();
            string cpuInfo = null;

            // Each pass overwrites cpuInfo, so on a machine with several processors only the last
            // one counts. With none, cpuInfo stays null and adds nothing to the concatenation.
            foreach (ManagementObject managementObject in processorCollection)
            {
                cpuInfo = managementObject["ProcessorType"].ToString() + managementObject["ProcessorId"].ToString();
            }

            ManagementObjectSearcher biosSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
            ManagementObjectCollection biosCollection = biosSearcher.Get();
            string biosInfo = null;

            // Follows the same rule as the processor loop: the last BIOS entry wins.
            foreach (ManagementObject biosObject in biosCollection)
            {
                biosInfo = biosObject["Manufacturer"].ToString() + biosObject["Version"].ToString();
            }

            return HashingHardwareID(cpuInfo + biosInfo);
        }

        static bool CompareHWIDs(string hwid1, string hwid2)
        {
            // The comparison is ordinal and ignores case, so an uppercase copy of the lowercase ID
            // still matches. Surrounding spaces or a null input do not match.
            return string.Equals(hwid1, hwid2, StringComparison.OrdinalIgnoreCase);
        }
    }
}

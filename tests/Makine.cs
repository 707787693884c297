using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// Yuk testi siniflari (3 ve 5 dk) yan yana kossun
[assembly: CollectionBehavior(MaxParallelThreads = 8)]

// Bir testin kendi stand-in makinesi: STUB_MACHINE klasoru (wmi.txt, nvml.txt,
// PhysicalDrive<N>), PCKontrol.exe'yi mono ile bu klasorde calistirir.
public class Makine
{
    /// <summary>
    /// The executable path comes from the assembly metadata entry named Exe. First throws if it is
    /// absent, so no test can run.
    /// </summary>
    static readonly string Exe = typeof(Makine).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Exe").Value;

    public string Klasor, Cikti, Rapor, RaporYolu;

    public Makine(string wmi, string nvml = null, params string[] nvme)
    {
        Klasor = Directory.CreateTempSubdirectory("pck").FullName;
        File.WriteAllText(Path.Combine(Klasor, "wmi.txt"), wmi);
        // No nvml.txt means no NVIDIA data at all, which the GPU-not-tested cases rely on.
        if (nvml != null) File.WriteAllText(Path.Combine(Klasor, "nvml.txt"), nvml);
        // File index i matches disk index i. Null entries are skipped without shifting later
        // indexes.
        for (int i = 0; i < nvme.Length; i++)
            if (nvme[i] != null) File.WriteAllText(Path.Combine(Klasor, "PhysicalDrive" + i), nvme[i]);
        Directory.CreateDirectory(Path.Combine(Klasor, "calisma"));
    }

    // cevaplar: amac, test modu, fiyat satirlari. yonetici=false: nobody kullanicisiyla calisir.
    public Makine Calistir(string cevaplar = "1\n1\n\n", bool yonetici = true)
    {
        ProcessStartInfo psi = new ProcessStartInfo(yonetici ? "mono" : "setpriv");
        if (!yonetici) foreach (string a in new[] { "--reuid=65534", "--regid=65534", "--clear-groups", "mono" }) psi.ArgumentList.Add(a);
        psi.ArgumentList.Add(Exe);
        psi.WorkingDirectory = Path.Combine(Klasor, "calisma");
        psi.Environment["STUB_MACHINE"] = Klasor;
        // HOME and XDG_CONFIG_HOME point at Klasor, so the Desktop lookup stays inside the test
        // folder.
        psi.Environment["HOME"] = Klasor;
        psi.Environment["XDG_CONFIG_HOME"] = Klasor;
        // The Turkish locale makes the program print decimal commas, such as 0,47 TB.
        psi.Environment["LANG"] = "tr_TR.UTF-8";
        psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
        if (!yonetici)
            foreach (string d in new[] { Klasor, psi.WorkingDirectory }) File.SetUnixFileMode(d, (UnixFileMode)511);
        using (Process p = Process.Start(psi))
        {
            p.StandardInput.Write(cevaplar);
            // Closing stdin gives the program end of input after the answers.
            p.StandardInput.Close();
            // Output is read to the end before WaitForExit, so a full pipe cannot block the child.
            Cikti = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }
        // The search covers all subfolders, so either Desktop or calisma is found. Single throws
        // on zero or several reports.
        RaporYolu = Directory.GetFiles(Klasor, "PC_Kontrol_*.txt", SearchOption.AllDirectories).Single();
        Rapor = File.ReadAllText(RaporYolu);
        return this;
    }

    // Bir WMI ornegi; sinifin onunde namespace yoksa root\cimv2
    public static string I(string sinif, params string[] ozellikler)
    {
        // I("Win32_BIOS", "a = 1") yields "[root\cimv2 Win32_BIOS]\na = 1\n". A space in sinif
        // means a namespace is already given.
        return "[" + (sinif.Contains(' ') ? sinif : @"root\cimv2 " + sinif) + "]\n" + string.Join("\n", ozellikler) + "\n";
    }

    // Simdiden gun kadar onceki DMTF tarihi
    public static string Tarih(double gunOnce)
    {
        // Local time is formatted with a zero offset and microseconds, in the DMTF layout.
        return DateTime.Now.AddDays(-gunOnce).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".000000+000";
    }
}

/*
 * Interactive console check of a used Windows PC. Main asks for intended use, test mode and price,
 * then runs hardware sections in a fixed order; they read WMI classes, the NVMe health log through
 * a device IOCTL and GPU data through NVML, and an optional CPU load or watch-only test follows.
 * Every section reports through W and Baslik, which print and also append to Rapor, and records
 * findings through Ariza, Yetmez, Not and Masraf, which lower the shared Saglik or Uygunluk scores
 * or add notes and cost lines. Sonuc turns both scores into letter bands and Kaydet writes Rapor
 * to a text file. All state is static, so the call order in Main matters.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Security.Principal;
using System.Management;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

// PC Kontrol v2.0 - Ikinci El PC Analiz Araci
// Sadece yazilimla OKUNABILEN verileri kontrol eder.
// Elle bakilmasi gerekenleri raporun sonunda listeler.

internal class PCKontrol
{
    /// <summary>
    /// Handle value CreateFile returns on failure (-1); NvmeOku compares each open attempt against
    /// it directly.
    /// </summary>
    static readonly IntPtr INVALID = new IntPtr(-1);
    const uint IOCTL_STORAGE_QUERY_PROPERTY = 0x002d1400;
    /// <summary>
    /// NvmeOku first asks for both of these rights together and only falls back to zero requested
    /// access when that open fails.
    /// </summary>
    const uint GENERIC_READ  = 0x80000000;
    const uint GENERIC_WRITE = 0x40000000;

    [DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)]
    static extern IntPtr CreateFile(string name, uint access, uint share,
        IntPtr sec, uint disp, uint flags, IntPtr tmpl);

    /// <summary>
    /// Called with the same unmanaged buffer as input and output, so the request header written
    /// before the call is overwritten by the driver's reply.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError=true)]
    static extern bool DeviceIoControl(IntPtr h, uint code,
        IntPtr inBuf, uint inSize, IntPtr outBuf, uint outSize,
        ref uint returned, IntPtr ov);

    [DllImport("kernel32.dll", SetLastError=true)]
    static extern bool CloseHandle(IntPtr h);

    /// <summary>
    /// Used only by NvmlBaslat to preload nvml.dll from a known folder; the returned module handle
    /// is not kept.
    /// </summary>
    [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
    static extern IntPtr LoadLibrary(string path);

    // --- NVIDIA NVML (surucu ile gelir, indirme gerektirmez) ---
    [DllImport("nvml.dll", EntryPoint="nvmlInit_v2")]
    static extern int nvmlInit_v2();
    /// <summary>
    /// Called once, from the finally block in Main, and only when NvmlHazir shows that
    /// initialization succeeded.
    /// </summary>
    [DllImport("nvml.dll", EntryPoint="nvmlShutdown")]
    static extern int nvmlShutdown();
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetCount_v2")]
    static extern int nvmlDeviceGetCount_v2(out uint c);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetHandleByIndex_v2")]
    static extern int nvmlDeviceGetHandleByIndex_v2(uint i, out IntPtr d);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetName")]
    static extern int nvmlDeviceGetName(IntPtr d, StringBuilder s, uint len);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetTemperature")]
    static extern int nvmlDeviceGetTemperature(IntPtr d, int sensor, out uint t);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetPowerUsage")]
    static extern int nvmlDeviceGetPowerUsage(IntPtr d, out uint mw);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetPowerManagementLimit")]
    static extern int nvmlDeviceGetPowerManagementLimit(IntPtr d, out uint mw);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetPowerManagementDefaultLimit")]
    static extern int nvmlDeviceGetPowerManagementDefaultLimit(IntPtr d, out uint mw);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetEnforcedPowerLimit")]
    static extern int nvmlDeviceGetEnforcedPowerLimit(IntPtr d, out uint mw);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetClockInfo")]
    static extern int nvmlDeviceGetClockInfo(IntPtr d, int type, out uint mhz);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetMaxClockInfo")]
    static extern int nvmlDeviceGetMaxClockInfo(IntPtr d, int type, out uint mhz);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetCurrentClocksThrottleReasons")]
    static extern int nvmlDeviceGetCurrentClocksThrottleReasons(IntPtr d, out ulong r);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetUtilizationRates")]
    static extern int nvmlDeviceGetUtilizationRates(IntPtr d, out NvUtil u);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetMemoryInfo")]
    static extern int nvmlDeviceGetMemoryInfo(IntPtr d, out NvMem m);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetCurrPcieLinkGeneration")]
    static extern int nvmlDeviceGetCurrPcieLinkGeneration(IntPtr d, out uint g);
    [DllImport("nvml.dll", EntryPoint="nvmlDeviceGetCurrPcieLinkWidth")]
    static extern int nvmlDeviceGetCurrPcieLinkWidth(IntPtr d, out uint w);

    /// <summary>
    /// Sequential layout so NVML can fill the two counters in place; only Gpu is read, by
    /// NvUtilPct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct NvUtil { public uint Gpu; public uint Mem; }
    /// <summary>
    /// Filled by NVML in bytes; only Total is used, in GpuGucLimiti, to show the real VRAM size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct NvMem { public ulong Total; public ulong Free; public ulong Used; }

    /// <summary>
    /// Caches a successful NvmlBaslat so later calls return at once; it also gates nvmlShutdown in
    /// Main. Failures are not cached, so every later call retries.
    /// </summary>
    static bool NvmlHazir = false;
    /// <summary>
    /// Handle of GPU index 0, set by NvmlBaslat; every Nv* helper passes it to NVML and stays
    /// meaningless until initialization has succeeded.
    /// </summary>
    static IntPtr NvGpu = IntPtr.Zero;
    /// <summary>
    /// Stop flag polled by the load threads in YukTesti. It is volatile so that a write from the
    /// measuring thread is seen by the workers without locking.
    /// </summary>
    static volatile bool YukDur = false;

    /// <summary>
    /// Result of NvmeOku. When Ok is false every other field keeps its default of zero, and Diskler
    /// then skips all NVMe reporting and scoring.
    /// </summary>
    class NvmeSaglik
    {
        public bool Ok;
        public byte KritikUyari;
        public byte KullanilanYuzde;
        public byte YedekAlan;
        public byte YedekEsik;
        public double SicaklikC;
        public ulong CalismaSaati;
        public ulong AcilisSayisi;
        public ulong GuvensizKapanma;
        public ulong MedyaHatasi;
        public ulong HataKaydi;
        public double YazilanTB;
        public double OkunanTB;
    }

    // NVMe SMART / Health Information Log (Log ID 0x02)
    static NvmeSaglik NvmeOku(int index)
    {
        // Opens the physical drive with the given index, sends a protocol-specific storage
        // property query for the NVMe health log and decodes its counters. Every failure path
        // returns r with Ok still false, and the handle is closed in the outer finally.
        NvmeSaglik r = new NvmeSaglik();
        IntPtr h = CreateFile(@"\\.\PhysicalDrive" + index,
                              GENERIC_READ | GENERIC_WRITE, 3,
                              IntPtr.Zero, 3 /*OPEN_EXISTING*/, 0, IntPtr.Zero);
        if (h == INVALID)
        {
            // Retries requesting no access rights at all, for cases where the read/write open is
            // refused, such as when the program runs without admin rights.
            h = CreateFile(@"\\.\PhysicalDrive" + index, 0, 3,
                           IntPtr.Zero, 3, 0, IntPtr.Zero);
        }
        // Both opens failed: nothing to close, so the empty result is returned straight away.
        if (h == INVALID) return r;

        try
        {
            // STORAGE_PROPERTY_QUERY (StorageDeviceProtocolSpecificProperty)
            // sonrasinda NVME_HEALTH_INFO_LOG gelir.
            // Buffer: QUERYPROP(8) + STORAGE_PROTOCOL_SPECIFIC_DATA(40) + 512 byte log
            int struSize = 560;
            // Unmanaged so the driver can read the request and write the reply into the same
            // memory; the inner finally frees it even on the early returns below.
            IntPtr buf = Marshal.AllocHGlobal(struSize);
            try
            {
                // QUERY_PROPERTY
                for (int i = 0; i < struSize; i++) Marshal.WriteByte(buf, i, 0);
                Marshal.WriteInt32(buf, 0, 50);   // PropertyId = StorageDeviceProtocolSpecificProperty
                Marshal.WriteInt32(buf, 4, 0);    // PropertyStandardQuery
                // STORAGE_PROTOCOL_SPECIFIC_DATA (NVME)
                Marshal.WriteInt32(buf, 8,  3);    // ProtocolType = ProtocolTypeNvme
                Marshal.WriteInt32(buf, 12, 2);    // DataType = NvmeDataTypeLogPage
                Marshal.WriteInt32(buf, 16, 2);    // ProtocolDataRequestValue = LID 2
                Marshal.WriteInt32(buf, 20, 0);    // ProtocolDataRequestSubValue
                // The offset counts from the start of the protocol-specific block at byte 8, so
                // the log is expected at byte 48 and 8 + 40 + 512 fills the 560-byte buffer
                // exactly.
                Marshal.WriteInt32(buf, 24, 40);   // ProtocolDataOffset
                Marshal.WriteInt32(buf, 28, 512);  // ProtocolDataLength

                uint ret = 0;
                bool ok = DeviceIoControl(h, IOCTL_STORAGE_QUERY_PROPERTY,
                                          buf, (uint)struSize, buf, (uint)struSize, ref ret, IntPtr.Zero);
                // A failed call or a reply under 100 bytes cannot hold the header plus usable log
                // data, so Ok stays false.
                if (!ok || ret < 100) return r;

                // Offset and length are read back from the reply at the same positions the request
                // used, since the driver reports where it actually placed the log.
                int dataOff = Marshal.ReadInt32(buf, 24);
                int dataLen = Marshal.ReadInt32(buf, 28);
                // An offset outside 1..200 is replaced with the requested 40 before it is used for
                // the copy.
                if (dataOff <= 0 || dataOff > 200) dataOff = 40;
                // The last counter read below ends at byte 183, so a log shorter than 192 bytes is
                // treated as unusable.
                if (dataLen < 192) return r;

                byte[] log = new byte[512];
                // Copies at most 512 bytes starting 8 + dataOff bytes into the buffer; bytes past
                // dataLen stay zero in log.
                Marshal.Copy(new IntPtr(buf.ToInt64() + 8 + dataOff), log, 0, Math.Min(512, dataLen));

                // Little-endian 64-bit read from log: bytes 10 27 00 00 00 00 00 00 at off give
                // 0x2710 = 10000.
                Func<int, ulong> u64 = (int off) => {
                    ulong v = 0;
                    for (int i = 0; i < 8; i++) v |= ((ulong)log[off + i]) << (8 * i);
                    return v;
                };

                // Critical warning bitmask; Diskler treats any non-zero value as the drive
                // reporting itself faulty.
                r.KritikUyari        = log[0];
                // Composite temperature in Kelvin, little-endian over bytes 1-2. For example 318 K
                // gives 44.85 C; a raw 0 is kept as 0 rather than shown as -273.15.
                ushort temp          = (ushort)(log[1] | (log[2] << 8));
                r.SicaklikC          = temp > 0 ? temp - 273.15 : 0;
                r.YedekAlan          = log[3];
                r.YedekEsik          = log[4];
                r.KullanilanYuzde    = log[5];
                // Data units of 512,000 bytes each, as NVMe counts them. For example 2,000,000
                // units are 1.024e12 bytes, which divided by 1024^4 gives about 0.93 TB.
                r.OkunanTB           = u64(32) * 512000.0 / 1024 / 1024 / 1024 / 1024;
                r.YazilanTB          = u64(48) * 512000.0 / 1024 / 1024 / 1024 / 1024;
                // Each of these counters is a 16-byte field in the NVMe log; only its low 8 bytes
                // are read.
                r.AcilisSayisi       = u64(112);
                r.CalismaSaati       = u64(128);
                r.GuvensizKapanma    = u64(144);
                r.MedyaHatasi        = u64(160);
                r.HataKaydi          = u64(176);
                // Set last, so an exception anywhere above leaves Ok false; the empty catch below
                // then hides it.
                r.Ok = true;
            }
            finally { Marshal.FreeHGlobal(buf); }
        }
        catch (Exception) { }
        finally { CloseHandle(h); }
        return r;
    }

    /// <summary>
    /// Returns true once NVML is loaded and initialized, reports at least one device and yields a
    /// handle for index 0; the success is cached in NvmlHazir.
    /// </summary>
    static bool NvmlBaslat()
    {
        if (NvmlHazir) return true;
        // Candidate locations are tried in this order, and the loop stops at the first file that
        // exists.
        string[] yollar = {
            Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\nvml.dll",
            @"C:\Program Files\NVIDIA Corporation\NVSMI\nvml.dll",
            @"C:\Windows\System32\nvml.dll"
        };
        foreach (string y in yollar)
        {
            // LoadLibrary's result is not checked; if no nvml.dll can be found at all, the first
            // NVML call below throws, and the catch turns that into false.
            try { if (File.Exists(y)) { LoadLibrary(y); break; } }
            catch { }
        }
        try
        {
            // NVML returns 0 on success; any other code counts as failure here.
            if (nvmlInit_v2() != 0) return false;
            uint c;
            // A system with zero reported devices is treated the same as a failed initialization.
            if (nvmlDeviceGetCount_v2(out c) != 0 || c == 0) return false;
            // Only the first device is ever used, so on a system with several GPUs the rest are
            // not read.
            if (nvmlDeviceGetHandleByIndex_v2(0, out NvGpu) != 0) return false;
            NvmlHazir = true;
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Each helper returns 0 for both an NVML error code and an exception, so callers treat 0 as
    /// "no reading" and skip or ignore it.
    /// </summary>
    static uint NvTemp()      { try { uint v; return nvmlDeviceGetTemperature(NvGpu, 0, out v)==0 ? v : 0; } catch { return 0; } }
    /// <summary>
    /// Power comes in milliwatts and is cut down to whole watts, for example 87,450 mW becomes 87.
    /// </summary>
    static uint NvWatt()      { try { uint v; return nvmlDeviceGetPowerUsage(NvGpu, out v)==0 ? v/1000 : 0; } catch { return 0; } }
    static uint NvClock()     { try { uint v; return nvmlDeviceGetClockInfo(NvGpu, 0, out v)==0 ? v : 0; } catch { return 0; } }
    static uint NvUtilPct()   { try { NvUtil u; return nvmlDeviceGetUtilizationRates(NvGpu, out u)==0 ? u.Gpu : 0; } catch { return 0; } }
    /// <summary>
    /// Raw bitmask of current clock-limiting reasons; YukTesti ORs it over all samples and
    /// ThrottleAciklama turns it into text.
    /// </summary>
    static ulong NvThrottle() { try { ulong r; return nvmlDeviceGetCurrentClocksThrottleReasons(NvGpu, out r)==0 ? r : 0; } catch { return 0; } }

    // Gercek guc limiti (TGP) - "RTX" yazdigina degil watt degerine bakiyoruz
    static void GpuGucLimiti()
    {
        // Prints GPU name, real VRAM, power limit, clocks and PCIe link from NVML and scores the
        // power limit against the chosen purpose; it returns quietly when NVML cannot start.
        if (!NvmlBaslat()) return;
        StringBuilder sb = new StringBuilder(96);
        string ad = "";
        try { if (nvmlDeviceGetName(NvGpu, sb, 96) == 0) ad = sb.ToString(); } catch { }

        // Each value stays 0 if its query throws, and the printing lines further down skip the
        // ones that are 0.
        uint limiti=0, varsayilan=0, zorla=0, maxSaat=0, pciGen=0, pciW=0;
        try { nvmlDeviceGetPowerManagementLimit(NvGpu, out limiti); }        catch { }
        try { nvmlDeviceGetPowerManagementDefaultLimit(NvGpu, out varsayilan); } catch { }
        try { nvmlDeviceGetEnforcedPowerLimit(NvGpu, out zorla); }           catch { }
        try { nvmlDeviceGetMaxClockInfo(NvGpu, 0, out maxSaat); }            catch { }
        try { nvmlDeviceGetCurrPcieLinkGeneration(NvGpu, out pciGen); }      catch { }
        try { nvmlDeviceGetCurrPcieLinkWidth(NvGpu, out pciW); }             catch { }
        NvMem mem; ulong vramMB = 0;
        // Total is in bytes; for example 8,589,934,592 becomes 8192 MB and is printed as 8.0 GB.
        try { if (nvmlDeviceGetMemoryInfo(NvGpu, out mem)==0) vramMB = mem.Total/1024/1024; } catch { }

        Console.WriteLine();
        // The blank line is added to Rapor as well, so the saved file keeps the same spacing as
        // the console.
        Rapor.Add("");
        W("  >> NVIDIA sürücüsünden okundu (NVML)", ConsoleColor.DarkGreen);
        if (ad != "") W("     GPU              : " + ad, ConsoleColor.Gray);
        if (vramMB > 0) W("     VRAM (gercek)    : " + (vramMB/1024.0).ToString("0.0") + " GB", ConsoleColor.Gray);

        // The enforced limit is preferred and the configured limit is the fallback; both are
        // milliwatts, so 60,000 becomes 60 W below.
        uint asil = zorla > 0 ? zorla : limiti;
        if (asil > 0)
        {
            // The default limit is appended only when it is known and differs from the limit being
            // shown.
            W("     GUC LIMITI (TGP) : " + (asil/1000) + " W" + (varsayilan>0 && varsayilan!=asil ? "   (varsayilan " + (varsayilan/1000) + " W)" : ""), ConsoleColor.White);

            // Guc siniflandirmasi - isim degil watt esas.
            uint tgp = asil / 1000;
            string adUpper = ad.ToUpperInvariant();
            // The model-number check only matters for the 50-69 W branch; the other branches go by
            // watts alone.
            bool ustSeriMi = adUpper.Contains("4060") || adUpper.Contains("4070") ||
                             adUpper.Contains("4080") || adUpper.Contains("5060") ||
                             adUpper.Contains("5070") || adUpper.Contains("5080") ||
                             adUpper.Contains("3060") || adUpper.Contains("3070");
            // Trace: 45 W gives Yetmez 18 when the purpose is 3, otherwise 6; 60 W with "4060" in
            // the name gives a note; 80 W gives nothing; 115 W gives the positive note.
            if (tgp > 0 && tgp < 50)
            {
                Yetmez(Amac==3 ? 18 : 6, "GPU guc limiti sadece " + tgp + " W - ayni kartin 90-140 W surumune gore %30-45 daha yavas. Ilanda 'RTX' yazmasi yeterli degil, watt onemli.");
            }
            else if (tgp < 70 && ustSeriMi)
            {
                Not("GPU guc limiti " + tgp + " W - orta seviye ayar, ust surumlerde 100-140 W olabiliyor");
            }
            else if (tgp >= 90)
            {
                Not("GPU guc limiti " + tgp + " W - yuksek performansli surum, iyi");
            }
        }
        else
        {
            // NVML guc limitini vermedi; tahmini bir deger uydurulmaz.
            W("     GUC LIMITI (TGP) : OKUNAMADI", ConsoleColor.Yellow);
            W("                        Bu kart NVML guc yonetimi sorgusunu desteklemiyor.", ConsoleColor.DarkGray);
            W("                        MX / GT serisi ve eski dusuk guclu kartlarda normaldir.", ConsoleColor.DarkGray);
            W("                        GTX 16 ve RTX 20-50 serisi kartlarda bu satir dolu gelir.", ConsoleColor.DarkGray);
            Not("GPU guc limiti (TGP) okunamadi - kart bu sorguyu desteklemiyor. Oyun performansi kritikse watt degerini uretici sayfasindan dogrula.");
        }
        if (maxSaat > 0) W("     Max GPU clock    : " + maxSaat + " MHz", ConsoleColor.Gray);
        if (pciGen > 0)  W("     PCIe             : Gen" + pciGen + " x" + pciW, ConsoleColor.Gray);
        // No load runs here, so this reading is an idle temperature and is labelled that way.
        uint t = NvTemp();
        if (t > 0) W("     Anlik sicaklik   : " + t + " C  (bosta)", ConsoleColor.Gray);
    }

    // Kisitlama nedenini turkce acikla
    static string ThrottleAciklama(ulong r)
    {
        // Builds a readable list from set bits, for example 0x24 gives "TERMAL (sicaklik), guc
        // limiti (yazilim)". An empty string means no known bit was set; YukTesti prints "yok"
        // then and searches the text for "TERMAL".
        List<string> l = new List<string>();
        if ((r & 0x20)!=0 || (r & 0x40)!=0) l.Add("TERMAL (sicaklik)");
        if ((r & 0x4) !=0)                   l.Add("guc limiti (yazilim)");
        if ((r & 0x80)!=0)                   l.Add("guc kesme (donanim)");
        if ((r & 0x8) !=0)                   l.Add("donanim yavaslatma");
        return l.Count==0 ? "" : string.Join(", ", l.ToArray());
    }

    // CPU gercek calisma frekansini sayaclardan oku
    static double CpuFrekansMHz(ulong tabanMHz)
    {
        // Yontem 1: Performans yuzdesi
        foreach (ManagementObject mo in Q(@"root\cimv2",
            "SELECT PercentProcessorPerformance FROM Win32_PerfFormattedData_Counters_ProcessorInformation WHERE Name='_Total'"))
        {
            // The counter is a percentage of nominal speed, so with tabanMHz 2400 and p 115 the
            // result is 2760 MHz; the first positive value wins.
            ulong p = U(mo, "PercentProcessorPerformance");
            if (p > 0) return tabanMHz * p / 100.0;
        }
        // Yontem 2: CurrentClockSpeed (anakartin bildirdigi)
        foreach (ManagementObject mo in Q(@"root\cimv2", "SELECT CurrentClockSpeed FROM Win32_Processor"))
        {
            // Fallback when the performance counter is missing or zero: the clock speed the
            // processor object reports, returned as is.
            ulong c = U(mo, "CurrentClockSpeed");
            if (c > 0) return c;
        }
        // 0 means neither source gave a reading; YukTesti then leaves that sample out.
        return 0;
    }

    // Dizustu pili takili mi
    static bool AcGucunde()
    {
        // An empty list also results when the WMI query fails, and it is treated the same as
        // having no battery: on AC power.
        List<ManagementObject> bat = Q(@"root\cimv2", "SELECT BatteryStatus FROM Win32_Battery").ToList();
        if (bat.Count == 0) return true; // batarya yok -> masaustu -> prizde say
        // Only the first battery object decides the result; any status other than 1 counts as
        // running on AC.
        foreach (ManagementObject b in bat)
        {
            ulong st = U(b, "BatteryStatus");
            return st != 1; // 1 = Discharging (bataryadan calisiyor)
        }
        return true;
    }

    // ACPI termal zone sicakligi
    static double AcpiSicaklik()
    {
        // The value is in tenths of a Kelvin, for example 3132 gives 40.05 C. Values of 2000 or
        // less are skipped and the first valid zone wins; 0 means no zone gave a usable value.
        foreach (ManagementObject s in Q(@"root\wmi", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
        {
            ulong t = U(s, "CurrentTemperature");
            if (t > 2000) return t / 10.0 - 273.15;
        }
        return 0;
    }

    // ----------------------------------------------------------------
    // YUK TESTI / IZLEME
    // ----------------------------------------------------------------
    static void YukTesti(int saniye, bool sadeceIzle)
    {
        // Runs one worker thread per logical processor (none in watch-only mode) for about
        // `saniye` seconds while sampling CPU and GPU every ~2 s, then judges the samples. Main
        // calls it with 180/false for mode 2 and 300/true for mode 3.
        Baslik(sadeceIzle ? "IZLEME MODU  (" + saniye + " sn)" : "YUK TESTI  (" + saniye + " sn, CPU tam yuk)");

        // Nominal hiz
        ulong taban = 0; string cpuAd = "";
        // Only the first processor object is read; its name is parsed below for a clock speed.
        foreach (ManagementObject mo in Q(@"root\cimv2", "SELECT MaxClockSpeed, Name FROM Win32_Processor"))
        { taban = U(mo,"MaxClockSpeed"); cpuAd = S(mo,"Name"); break; }

        // WMI MaxClockSpeed cogu kez 2 GHz'de kalir. GHz degerini yakalayabilirsek onu kullan.
        ulong gercekTaban = 0;
        try
        {
            // For a name ending in "@ 1.60GHz" the text after '@' becomes "1.60", which gives 1600
            // MHz. Values outside 0.5-7 GHz or text that does not parse leave MaxClockSpeed in
            // use.
            int at = cpuAd.IndexOf('@');
            if (at > 0)
            {
                string sayi = cpuAd.Substring(at+1).ToUpperInvariant().Replace("GHZ","").Trim();
                double d;
                if (double.TryParse(sayi, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out d) && d > 0.5 && d < 7)
                    gercekTaban = (ulong)(d * 1000);
            }
        }
        catch { }
        // The parsed speed wins over MaxClockSpeed; with neither available 2000 MHz is assumed, so
        // the percentage maths below never divides by zero.
        if (gercekTaban > 0) taban = gercekTaban;
        if (taban == 0) taban = 2000;

        // NVML may already be running from EkranKarti, in which case the cached handle is reused.
        bool nv = NvmlBaslat();
        // The power source is read once before the test, and this one value later decides whether
        // the CPU result is marked invalid.
        bool ac = AcGucunde();

        Console.WriteLine();
        Console.ForegroundColor = ConsoleColor.DarkGray;
        Console.WriteLine("  Guvenlik: hicbir ayar degistirilmez, diske yazilmaz, hiz asirtma yapilmaz.");
        Console.WriteLine("  Bu test bir oyun oynamakla ayni yuku olusturur. Islemci kendini korur.");
        Console.WriteLine("  Istedigin an ESC ile durdurabilirsin. GPU 90 C'yi gecerse otomatik durur.");
        Console.ResetColor();

        if (!ac)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine();
            Console.WriteLine("  [!] Cihaz PRIZE TAKILI DEGIL. Windows bataryada islemci hizini kisar.");
            Console.WriteLine("      Bu haldeki olcum termal kisitlamayi degil, guc tasarrufunu olcer.");
            Console.WriteLine("      Sarj aletini takip oyle devam et.");
            Console.ResetColor();
        }
        if (sadeceIzle)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine();
            Console.WriteLine("  SIMDI bir oyun veya benchmark baslat. Ben sadece olcuyorum.");
            Console.ResetColor();
        }
        Console.WriteLine();
        Console.Write("  Baslatmak icin ENTER, vazgecmek icin ESC: ");
        // Any key other than ESC starts the test, not only Enter.
        ConsoleKeyInfo giris = Console.ReadKey();
        Console.WriteLine();
        // A skipped test records both status lines as skipped and changes no score.
        if (giris.Key == ConsoleKey.Escape)
        {
            W("  Test atlandi.", ConsoleColor.Gray);
            TestDurumu.Add("CPU yuk testi   : ATLANDI");
            TestDurumu.Add("GPU yuk testi   : ATLANDI");
            return;
        }

        // CPU isci
        List<Thread> isci = new List<Thread>();
        if (!sadeceIzle)
        {
            // Clears any earlier stop request before the workers start polling the flag.
            YukDur = false;
            // One busy thread per logical processor; Math.Max keeps at least one.
            int cekirdek = Math.Max(1, Environment.ProcessorCount);
            for (int i = 0; i < cekirdek; i++)
            {
                Thread th = new Thread(() =>
                {
                    // Dependent floating-point updates keep a core busy; YukDur is checked once
                    // per 200,000-step batch, so a thread stops within one batch of the flag being
                    // set.
                    double x = 1.000001, y = 0.999999;
                    long sayac = 0;
                    while (!YukDur)
                    {
                        for (int k = 0; k < 200000; k++)
                        {
                            x = x * y + 0.000001;
                            sayac += k ^ (long)x;
                        }
                        // tasma / denormal degerlere kaymayi onle
                        if (x > 1e300 || x < 1e-300) x = 1.000001;
                    }
                });
                // Background threads cannot keep the process alive, which matters because Join
                // below waits only 500 ms per thread.
                th.IsBackground = true;
                th.Start();
                isci.Add(th);
            }
        }

        // Olcum dongusu
        List<double> frekanslar = new List<double>();
        // Maxima over all samples; the throttle mask is ORed, so a reason seen in any one sample
        // stays in the result.
        uint gpuMaxTemp = 0, gpuMaxWatt = 0, gpuMaxUtil = 0;
        ulong gpuThrottleBirlesik = 0;
        double acpiMax = 0;
        bool kesildi = false;

        DateTime baslangic = DateTime.Now;
        // The loop is time-bound: each pass sleeps 2 s plus query time, so a 180 s run gives at
        // most about 90 samples. It ends early on a GPU at 90 C or more, or on ESC.
        while ((DateTime.Now - baslangic).TotalSeconds < saniye)
        {
            Thread.Sleep(2000);

            double frek = CpuFrekansMHz(taban);
            // Zero readings are dropped so the averages below use only real samples.
            if (frek > 0) frekanslar.Add(frek);

            double acpi = AcpiSicaklik();
            if (acpi > acpiMax) acpiMax = acpi;

            uint gT = 0, gW = 0, gU = 0, gClk = 0;
            if (nv)
            {
                gT = NvTemp(); gW = NvWatt(); gU = NvUtilPct(); gClk = NvClock();
                gpuThrottleBirlesik |= NvThrottle();
                if (gT > gpuMaxTemp) gpuMaxTemp = gT;
                if (gW > gpuMaxWatt) gpuMaxWatt = gW;
                if (gU > gpuMaxUtil) gpuMaxUtil = gU;
                // The automatic safety stop depends on NVML readings; without NVML only ESC or the
                // timer ends the loop.
                if (gT >= 90)
                {
                    kesildi = true;
                    Console.WriteLine();
                    W("  [!] GPU 90 C'yi gecti - test guvenlik icin durduruldu.", ConsoleColor.Red);
                    break;
                }
            }

            // The status line is redrawn in place with "\r", and the trailing spaces erase
            // leftovers from a longer previous line.
            int kalan = saniye - (int)(DateTime.Now - baslangic).TotalSeconds;
            Console.Write(
                "\r  " + kalan.ToString().PadLeft(3) + " sn kaldi | CPU " +
                frek.ToString("0") + " MHz" +
                (acpi>0 ? " " + acpi.ToString("0") + "C" : "") +
                (nv ? " | GPU " + gT + "C " + gW + "W %" + gU + " " + gClk + "MHz" : "") +
                "        ");

            // ESC ile durdur
            if (Console.KeyAvailable)
            {
                // KeyAvailable keeps the loop from blocking; keys other than ESC are read and
                // ignored.
                ConsoleKeyInfo k = Console.ReadKey(true);
                if (k.Key == ConsoleKey.Escape) { kesildi = true; Console.WriteLine(); W("  Test ESC ile durduruldu.", ConsoleColor.Gray); break; }
            }
        }

        // Signals the workers, then waits up to 500 ms for each before moving on.
        YukDur = true;
        foreach (Thread th in isci) { try { th.Join(500); } catch { } }
        Console.WriteLine();
        Thread.Sleep(400);

        // ---------------- Sonuc yorumlama ----------------
        Console.WriteLine();
        Rapor.Add("");

        // Frequency samples are collected in watch mode too, but the CPU is not judged there.
        if (sadeceIzle)
        {
            W("  CPU: yuk testi yapilmadi (izleme modu).", ConsoleColor.Gray);
            TestDurumu.Add("CPU yuk testi   : YAPILMADI (izleme modu)");
        }
        else if (frekanslar.Count < 4)
        {
            // Fewer than 4 samples are too few to compare the first three with the last five, so
            // no CPU result is produced.
            W("  CPU: yeterli frekans olcumu alinamadi, sonuc uretilmedi.", ConsoleColor.Yellow);
            TestDurumu.Add("CPU yuk testi   : OLCULEMEDI (frekans sayaci okunamadi)");
        }
        else
        {
            // ilk averages the first 3 samples, son the last 5 (or all of them when there are
            // fewer), zirve is the highest sample. For example, taban 2000, zirve 3400 and son
            // 2100 give a drop of 100*1300/3400 = 38% and a peak of 170% of base.
            double ilk = frekanslar.Take(3).Average();
            double son = frekanslar.Skip(Math.Max(0, frekanslar.Count-5)).Average();
            double zirve = frekanslar.Max();
            double dusus = zirve > 0 ? 100.0 * (zirve - son) / zirve : 0;
            double tabanYuzde = taban > 0 ? 100.0 * zirve / taban : 0;

            W("  CPU nominal hiz       : " + taban + " MHz", ConsoleColor.Gray);
            W("  Testte gorulen zirve  : " + zirve.ToString("0") + " MHz  (nominalin %" + tabanYuzde.ToString("0") + "'i)", ConsoleColor.Gray);
            W("  Ilk olcumler ort.     : " + ilk.ToString("0") + " MHz", ConsoleColor.Gray);
            W("  Son olcumler ort.     : " + son.ToString("0") + " MHz", ConsoleColor.Gray);
            W("  Hiz dususu            : %" + dusus.ToString("0"), ConsoleColor.Gray);
            if (acpiMax > 0) W("  ACPI sicaklik (max)   : " + acpiMax.ToString("0") + " C", ConsoleColor.Gray);
            else W("  CPU sicakligi         : OLCULEMEDI (cekirdek sicakligi imzali surucu ister)", ConsoleColor.Gray);

            // ---- KARAR ----
            // Taban hizin altina inmek termal kisitlamadir; turbodan tabana inmek normaldir.
            double tabanVeSonYuzde = taban>0 ? 100.0 * son / taban : 100;
            // Below 90% of base speed at the end counts as below base; 2100/2000 = 105% is not,
            // 1600/2000 = 80% is.
            bool tabanAltinda = tabanVeSonYuzde < 90;
            // Never reaching 72% of base speed, even at the peak.
            bool nominaleCikamadi = tabanYuzde < 72;
            // The late average is under 85% of the early one, for example 1600 < 3300*0.85 = 2805.
            bool belirginDusus = ilk > 0 && son < ilk * 0.85;

            W("  Son hiz / taban hiz   : %" + tabanVeSonYuzde.ToString("0") + (tabanAltinda ? "   <-- taban hizin ALTINDA" : "   (taban hiz korunuyor)"), ConsoleColor.Gray);
            // Branches are checked in order: battery first, then a flat low run, then "still above
            // base". Every branch after `!tabanAltinda` therefore only runs when son is under 90%
            // of base.
            if (!ac) { W("  >> SONUC GECERSIZ: cihaz bataryada calisiyordu.", ConsoleColor.Yellow);
                Not("Yuk testi batarya uzerinde yapildi - olculen hiz dususu termal kisitlama degil, guc tasarrufu olabilir. Sarja takip tekrarla.");
                TestDurumu.Add("CPU yuk testi   : GECERSIZ (bataryada yapildi)"); }
            else if (nominaleCikamadi && !belirginDusus)
            {
                W("  >> CPU hic nominal hiza cikamadi ve duz seyretti.", ConsoleColor.Yellow);
                Not("CPU bastan sona nominalin %" + tabanYuzde.ToString("0") + "'inde kaldi. Bu termal kisitlamadan cok guc plani sinirlamasina benziyor (Guc Secenekleri > En yuksek islemci durumu). Guc planini Yuksek Performans yapip tekrarla.");
                TestDurumu.Add("CPU yuk testi   : SUPHELI (guc plani sinirlamasi olabilir)");
            }
            else if (!tabanAltinda)
            {
                W("  >> Termal kisitlama YOK.", ConsoleColor.Green);
                W("     Turbo hizindan taban hiza inmek normaldir - islemci boyle tasarlanmistir.", ConsoleColor.DarkGray);
                if (dusus >= 25)
                    Not("CPU zirveden %" + dusus.ToString("0") + " dustu ama taban hizin uzerinde kaldi (" + son.ToString("0") + " / " + taban + " MHz). Bu turbo suresinin dolmasidir, ariza degil. Kesin dogrulama icin HWiNFO'da 'Cekirdek Termal Kisma' satirina bak.");
                TestDurumu.Add("CPU yuk testi   : YAPILDI - kisitlama yok (taban hiz korundu)");
            }
            else if (dusus >= 40 && belirginDusus)
            {
                // The only CPU result recorded as critical. Trace: zirve 3400, ilk 3300, son 1600
                // on base 2000 gives a 53% drop with a clear fall, so 25 points are taken.
                Ariza(25, "CPU yuk altinda %" + dusus.ToString("0") + " hiz kaybetti (" + zirve.ToString("0") + " -> " + son.ToString("0") + " MHz)" +
                    (acpiMax>0 ? ", sicaklik " + acpiMax.ToString("0") + " C'ye ulasti" : "") +
                    " - AGIR TERMAL KISITLAMA: hiz taban hizin altina dustu. Termal macun bitmis veya fan tikali olabilir. HWiNFO ile Cekirdek Termal Kisma satirini dogrula.", true);
                TestDurumu.Add("CPU yuk testi   : YAPILDI - agir termal kisitlama");
            }
            else if (dusus >= 25 && belirginDusus)
            {
                Ariza(12, "CPU yuk altinda %" + dusus.ToString("0") + " hiz kaybetti - belirgin termal kisitlama, bakim gerekiyor", false);
                TestDurumu.Add("CPU yuk testi   : YAPILDI - belirgin termal kisitlama");
            }
            else if (dusus >= 12)
            {
                // Also reached below base when the drop is 25% or more but the fall from the early
                // average is under 15%.
                Not("CPU yuk altinda %" + dusus.ToString("0") + " hiz kaybetti - dizustu icin normal sinirlarda");
                TestDurumu.Add("CPU yuk testi   : YAPILDI - hafif dusus, normal");
            }
            else
            {
                // Reached below base only when the total drop from the peak is under 12%.
                W("  >> Termal kisitlama YOK - sogutma saglikli.", ConsoleColor.Green);
                TestDurumu.Add("CPU yuk testi   : YAPILDI - kisitlama yok");
            }
        }
        Console.WriteLine();
        Rapor.Add("");

        // ---------------- GPU ----------------
        if (!nv)
        {
            // nv is false when NVML could not start, so no GPU sample exists at all.
            W("  GPU: TEST EDILMEDI - NVIDIA disi ekran karti veya surucu yok.", ConsoleColor.Yellow);
            W("       AMD/Intel kartlarda sicaklik okunamiyor. Bu bir sonuc degil, olcum yoklugudur.", ConsoleColor.DarkGray);
            TestDurumu.Add("GPU yuk testi   : TEST EDILMEDI (NVIDIA disi kart / surucu yok)");
        }
        else if (gpuMaxUtil < 30)
        {
            // Kart yuk altina girmediyse sonuc uretilmez.
            W("  GPU: TEST EDILMEDI - kart yuk altina girmedi (en yuksek kullanim %" + gpuMaxUtil + ").", ConsoleColor.Yellow);
            // Under 30% utilisation the GPU never worked hard enough, so its maximum temperature
            // is only an idle value and is not scored.
            W("       Olculen " + gpuMaxTemp + " C bosta degeridir; sogutmanin iyi oldugunu GOSTERMEZ.", ConsoleColor.DarkGray);
            W("       Gercek sonuc icin: Izleme modu + bir oyun veya benchmark calistir.", ConsoleColor.DarkGray);
            TestDurumu.Add("GPU yuk testi   : TEST EDILMEDI (yuk olusmadi, kullanim %" + gpuMaxUtil + ")");
        }
        else
        {
            W("  GPU en yuksek sicaklik: " + gpuMaxTemp + " C", ConsoleColor.Gray);
            W("  GPU en yuksek guc     : " + gpuMaxWatt + " W", ConsoleColor.Gray);
            W("  GPU en yuksek kullanim: %" + gpuMaxUtil, ConsoleColor.Gray);
            // Reasons come from the OR of all samples, so a single throttled sample is enough to
            // show them.
            string neden = ThrottleAciklama(gpuThrottleBirlesik);
            W("  GPU kisitlama nedeni  : " + (neden=="" ? "yok" : neden), ConsoleColor.Gray);
            // Both penalties can apply together, for example a thermal reason at 88 C costs 15 +
            // 10 = 25 points.
            if (neden.Contains("TERMAL")) Ariza(15, "GPU termal kisitlamaya girdi (" + gpuMaxTemp + " C) - sogutma yetersiz", false);
            if (gpuMaxTemp >= 87) Ariza(10, "GPU sicakligi " + gpuMaxTemp + " C - yuksek, termal bakim gerekli", false);
            TestDurumu.Add("GPU yuk testi   : YAPILDI (kullanim %" + gpuMaxUtil + ", en yuksek " + gpuMaxTemp + " C)");
        }

        // Added whenever the loop ended through the GPU safety stop or ESC, on top of whatever was
        // judged.
        if (kesildi) Not("Yuk testi tamamlanmadan durduruldu - sonuclar eksik olabilir");
    }

    // ---------------- Rapor altyapisi ----------------
    static List<string> Rapor   = new List<string>();
    /// <summary>
    /// Kritik and Uyari are filled only by Ariza and keep each text once, although every call still
    /// lowers Saglik.
    /// </summary>
    static List<string> Kritik  = new List<string>();   // donanim arizasi
    static List<string> Uyari   = new List<string>();   // ariza uyarilari
    static List<string> Bilgi   = new List<string>();   // puani dusurmeyen notlar
    /// <summary>
    /// Filled only by Yetmez; Sonuc prints it under the purpose heading.
    /// </summary>
    static List<string> Yetersiz= new List<string>();   // amaca uygunluk eksikligi
    /// <summary>
    /// Both start at 100 and only go down; Sonuc clamps them at 0 before choosing a band.
    /// </summary>
    static int Saglik=100, Uygunluk=100;
    /// <summary>
    /// Running totals of every Masraf call, shown in Sonuc and added to Fiyat when a price was
    /// given.
    /// </summary>
    static int MaliyetMin=0, MaliyetMax=0;
    static List<string> Maliyet = new List<string>();
    /// <summary>
    /// Only ever set to true, in Sistem; Batarya reads it to decide whether to print a section when
    /// no battery data is found.
    /// </summary>
    static bool Laptop=false;
    /// <summary>
    /// Filled only by YukTesti; Sonuc prints it when it is non-empty.
    /// </summary>
    static List<string> TestDurumu = new List<string>();

    // ---------------- Tarama amaci ----------------
    // Ayni donanimin puani kullanim amacina gore farkli.
    static int Amac = 1;            // 1 Unity, 2 Ofis, 3 Oyun
    /// <summary>
    /// Label for the chosen purpose, set in Main and used in Sonuc headings and texts.
    /// </summary>
    static string AmacAd = "";
    static long Fiyat = 0;          // kullanicinin istedigi fiyat (TL), 0 = bilinmiyor
    static int Mod = 1;             // 1 hizli, 2 yuk testi, 3 izleme
    /// <summary>
    /// Every reported line goes through here to both the console and Rapor; lines written with
    /// Console.WriteLine directly never reach the saved file.
    /// </summary>
    static void W(string s, ConsoleColor c = ConsoleColor.Gray)
    { Console.ForegroundColor = c; Console.WriteLine(s); Console.ResetColor(); Rapor.Add(s); }
    /// <summary>
    /// Underline length is the title length with a minimum of 10, so "SISTEM" (6 chars) gets 10
    /// dashes.
    /// </summary>
    static void Baslik(string s)
    {
        Console.WriteLine(); Console.ForegroundColor = ConsoleColor.Cyan;
        Console.WriteLine("  " + s); Console.WriteLine("  " + new string('-', Math.Max(10, s.Length)));
        Console.ResetColor(); Rapor.Add(""); Rapor.Add("  " + s); Rapor.Add("  " + new string('-', Math.Max(10, s.Length)));
    }
    /// <summary>
    /// Points are taken on every call, even when the same reason text is already listed and is not
    /// added again.
    /// </summary>
    static void Ariza(int p, string sebep, bool kritik = false)
    { Saglik -= p; if (kritik) { if (!Kritik.Contains(sebep)) Kritik.Add(sebep); } else if (!Uyari.Contains(sebep)) Uyari.Add(sebep); }
    /// <summary>
    /// Same pattern as Ariza but lowers Uygunluk and fills Yetersiz.
    /// </summary>
    static void Yetmez(int p, string sebep)
    { Uygunluk -= p; if (!Yetersiz.Contains(sebep)) Yetersiz.Add(sebep); }
    /// <summary>
    /// Notes never change a score; identical text is stored once.
    /// </summary>
    static void Not(string s) { if (!Bilgi.Contains(s)) Bilgi.Add(s); }
    /// <summary>
    /// Adds to both cost totals and stores a padded line; N0 formats with the current culture's
    /// digit grouping.
    /// </summary>
    static void Masraf(string kalem, int min, int max)
    { MaliyetMin += min; MaliyetMax += max; Maliyet.Add("   + " + kalem.PadRight(34) + " ~" + min.ToString("N0") + " - " + max.ToString("N0") + " TL"); }

    // ---------------- WMI yardimci ----------------
    static string S(ManagementBaseObject o, string k) { try { object v = o[k]; return v == null ? "" : v.ToString().Trim(); } catch { return ""; } }
    /// <summary>
    /// A missing property, null or any value Convert.ToUInt64 rejects gives 0, so callers treat 0
    /// as "no data".
    /// </summary>
    static ulong U(ManagementBaseObject o, string k) { try { object v = o[k]; return v == null ? 0 : Convert.ToUInt64(v); } catch { return 0; } }
    /// <summary>
    /// Runs the query eagerly into a list; any failure (missing namespace, no access, bad query)
    /// gives an empty or partial list, so callers' loops simply run fewer times.
    /// </summary>
    static IEnumerable<ManagementObject> Q(string ns, string wql)
    {
        List<ManagementObject> r = new List<ManagementObject>();
        try { foreach (ManagementObject m in new ManagementObjectSearcher(new ManagementScope(ns), new ObjectQuery(wql)).Get()) r.Add(m); }
        catch { }
        return r;
    }
    /// <summary>
    /// 0 prints "?". Sizes of 1000 GiB or more are shown in TB, so 1,000,204,886,016 bytes (about
    /// 931.5 GiB) print as "932 GB" and 1863 GiB print as "1.8 TB".
    /// </summary>
    static string GB(ulong b) { if (b == 0) return "?"; double g = b / 1024.0 / 1024 / 1024; return g >= 1000 ? (g / 1024).ToString("0.0") + " TB" : g.ToString("0") + " GB"; }
    /// <summary>
    /// Reads only the first 14 characters as yyyyMMddHHmmss; the fraction and UTC offset are
    /// ignored, and short or unparsable text returns null.
    /// </summary>
    static DateTime? Dmtf(string s)
    {
        if (string.IsNullOrEmpty(s) || s.Length < 14) return null;
        try { return new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), int.Parse(s.Substring(6, 2)),
                                  int.Parse(s.Substring(8, 2)), int.Parse(s.Substring(10, 2)), int.Parse(s.Substring(12, 2))); }
        catch { return null; }
    }
    /// <summary>
    /// True when the current Windows identity is in the built-in Administrators role; any exception
    /// counts as not admin.
    /// </summary>
    static bool Admin()
    {
        try { WindowsIdentity id = WindowsIdentity.GetCurrent(); return new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator); }
        catch { return false; }
    }

    /// <summary>
    /// Entry point: collects choices, runs the sections in order, optionally the load test, then
    /// prints and saves the result.
    /// </summary>
    static void Main()
    {
        // UTF-8 without BOM for console output; the try keeps a console that rejects the change
        // from stopping the program.
        try { Console.OutputEncoding = new UTF8Encoding(false); } catch { }
        Console.Title = "PC Kontrol v2 - Ikinci El Analiz";
        Console.ForegroundColor = ConsoleColor.Yellow;
        Console.WriteLine(); Console.WriteLine("  ================================================");
        Console.WriteLine("     IKINCI EL PC KONTROL  v2   -  CyveNix");
        Console.WriteLine("  ================================================");
        Console.ResetColor();

        // Without admin rights the SMART and battery reads may fail, so a relaunch through the
        // "runas" verb is offered.
        if (!Admin())
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(); Console.WriteLine("  [!] YONETICI YETKISI YOK - disk SMART verisi okunamaz.");
            Console.ResetColor();
            Console.Write("  Yonetici olarak yeniden baslatilsin mi? (E/H): ");
            ConsoleKeyInfo k = Console.ReadKey(); Console.WriteLine();
            if (k.KeyChar == 'e' || k.KeyChar == 'E')
            {
                // When the elevated copy starts, this process returns at once; if starting it
                // throws, the exception is swallowed and the scan continues without admin rights.
                try { Process.Start(new ProcessStartInfo(System.Reflection.Assembly.GetExecutingAssembly().Location) { UseShellExecute = true, Verb = "runas" }); return; }
                catch { }
            }
        }
        // ---------------- Kullanim amaci ----------------
        Console.WriteLine();
        Console.WriteLine("  Bu PC'yi ne icin alacaksin?");
        Console.WriteLine("    1 - Unity / yazilim gelistirme");
        Console.WriteLine("    2 - Ofis, ders, tarayici, video izleme");
        Console.WriteLine("    3 - Oyun");
        Console.Write("  Secim (1/2/3): ");
        string a = Console.ReadLine();
        if (a != null) a = a.Trim();
        // Anything other than "2" or "3", including empty input or null at end of input, selects
        // purpose 1.
        Amac = (a == "2") ? 2 : (a == "3") ? 3 : 1;
        AmacAd = (Amac == 1) ? "Unity / yazilim gelistirme" : (Amac == 2) ? "Ofis / gunluk kullanim" : "Oyun";

        // ---------------- Test modu ----------------
        Console.WriteLine();
        Console.WriteLine("  Test modu:");
        Console.WriteLine("    1 - Hizli kontrol            (~30 sn, yuk yok)");
        Console.WriteLine("    2 - Yuk testi                (+3 dk, CPU tam yuk, termal kisitlama olcer)");
        Console.WriteLine("    3 - Izleme modu              (+5 dk, sen oyun acarsin, ben olcerim)");
        Console.Write("  Secim (1/2/3): ");
        string b = Console.ReadLine();
        if (b != null) b = b.Trim();
        // Same fallback as the purpose choice: unknown input selects the quick check.
        Mod = (b == "2") ? 2 : (b == "3") ? 3 : 1;

        Console.Write("  Istenen fiyat (TL, bilmiyorsan bos birak): ");
        string fy = Console.ReadLine();
        if (!string.IsNullOrEmpty(fy))
        {
            // Keeps only digits, so "25.000 TL" becomes "25000"; other characters are dropped.
            fy = new string(fy.Where(char.IsDigit).ToArray());
            // An empty digit string or a number too large for long makes TryParse fail, which
            // leaves Fiyat at 0, meaning "unknown".
            long.TryParse(fy, out Fiyat);
        }

        Console.WriteLine();
        Console.WriteLine("  Tarama basladi, 20-60 saniye surebilir...");
        // The header lines go to Rapor only, not to the console.
        Rapor.Add("IKINCI EL PC KONTROL RAPORU v2 - " + DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
        Rapor.Add("Test modu: " + (Mod==1 ? "Hizli kontrol" : Mod==2 ? "Yuk testi (3 dk)" : "Izleme modu (5 dk)"));
        Rapor.Add("Kullanim amaci: " + AmacAd + (Fiyat>0 ? "   /   Istenen fiyat: " + Fiyat.ToString("N0") + " TL" : ""));
        // Each section has its own try, so one failure adds an error line and the next section
        // still runs. Sistem must run before Batarya because it sets Laptop, and EkranKarti may
        // start NVML before YukTesti reuses it.
        try { Sistem(); } catch (Exception ex) { W("  [hata] Sistem: " + ex.Message, ConsoleColor.Gray); }
        try { Islemci(); } catch (Exception ex) { W("  [hata] CPU: " + ex.Message, ConsoleColor.Gray); }
        try { Bellek(); } catch (Exception ex) { W("  [hata] RAM: " + ex.Message, ConsoleColor.Gray); }
        try { EkranKarti(); } catch (Exception ex) { W("  [hata] GPU: " + ex.Message, ConsoleColor.Gray); }
        try { Diskler(); } catch (Exception ex) { W("  [hata] Disk: " + ex.Message, ConsoleColor.Gray); }
        try { Batarya(); } catch (Exception ex) { W("  [hata] Batarya: " + ex.Message, ConsoleColor.Gray); }
        try { OlayGunlugu(); } catch (Exception ex) { W("  [hata] Olay gunlugu: " + ex.Message, ConsoleColor.Gray); }
        try { Ekstra(); } catch (Exception ex) { W("  [hata] Ekstra: " + ex.Message, ConsoleColor.Gray); }

        // Mode 2 runs a 180 s load test, mode 3 a 300 s watch-only run; the finally stops any
        // workers and shuts NVML down if it was started.
        try { if (Mod == 2) YukTesti(180, false); else if (Mod == 3) YukTesti(300, true); }
        catch (Exception ex) { W("  [hata] Yuk testi: " + ex.Message, ConsoleColor.Gray); }
        finally { YukDur = true; try { if (NvmlHazir) nvmlShutdown(); } catch { } }

        // Sonuc appends its output to Rapor, so Kaydet has to run after it to save the final
        // verdict.
        Sonuc();
        Kaydet();
        Console.WriteLine();
        Console.ForegroundColor = ConsoleColor.DarkGray;
        Console.WriteLine("  Kapatmak icin bir tusa bas...");
        Console.ResetColor();
        // ReadKey can throw when input is redirected; ReadLine is the fallback wait.
        try { Console.ReadKey(true); } catch { Console.ReadLine(); }
    }

    // ================================================================
    // SISTEM
    // ================================================================
    static void Sistem()
    {
        // Prints make, chassis, board, BIOS age, OS install age, uptime and license state, adding
        // notes and penalties from ages and license status.
        Baslik("SISTEM");
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_ComputerSystem"))
        {
            W("  Marka / Model  : " + S(o, "Manufacturer") + " " + S(o, "Model"), ConsoleColor.Gray);
            uint type = 0; try { type = Convert.ToUInt32(o["PCSystemType"]); } catch { }
            // A PCSystemType of 2 marks the machine as a laptop; nothing ever sets Laptop back to
            // false.
            if (type == 2) Laptop = true;
        }
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_SystemEnclosure"))
        {
            ushort[] ct = null; try { ct = (ushort[])o["ChassisTypes"]; } catch { }
            if (ct != null && ct.Length > 0)
            {
                // Only the first chassis type entry is checked against the listed codes.
                uint t = ct[0];
                if (t == 8 || t == 9 || t == 10 || t == 14 || t == 30 || t == 31 || t == 32) Laptop = true;
                // The label reflects Laptop as it stands, which may already be true from the
                // computer system query above.
                W("  Kasa tipi      : " + (Laptop ? "Dizustu" : "Masaustu"), ConsoleColor.Gray);
            }
            string seri = S(o, "SerialNumber");
            // Serial numbers of 3 characters or fewer are not printed.
            if (seri.Length > 3) W("  Seri no        : " + seri, ConsoleColor.Gray);
        }
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_BaseBoard"))
            W("  Anakart        : " + S(o, "Manufacturer") + " " + S(o, "Product"), ConsoleColor.Gray);
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_BIOS"))
        {
            DateTime? bd = Dmtf(S(o, "ReleaseDate"));
            W("  BIOS           : " + S(o, "SMBIOSBIOSVersion") + (bd.HasValue ? "  (" + bd.Value.ToString("dd.MM.yyyy") + ")" : ""), ConsoleColor.Gray);
            if (bd.HasValue)
            {
                // Age uses 365-day years since the BIOS release date; over 8 years adds a note,
                // and over 6 years with purpose 1 costs 5 suitability points.
                double yil = (DateTime.Now - bd.Value).TotalDays / 365.0;
                W("  Tahmini yas    : ~" + yil.ToString("0.0") + " yil", ConsoleColor.Gray);
                if (yil > 8) Not("Sistem ~" + yil.ToString("0") + " yasinda - batarya/fan/termal macun omru dolmus sayilir");
                if (yil > 6 && Amac == 1) Yetmez(5, "Platform ~" + yil.ToString("0") + " yasinda - yeni Unity surumleri ve Android SDK gereksinimleri hizla agirlasiyor");
            }
        }
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_OperatingSystem"))
        {
            W("  Isletim sistemi: " + S(o, "Caption") + " " + S(o, "OSArchitecture") + "  build " + S(o, "BuildNumber"), ConsoleColor.Gray);
            DateTime? inst = Dmtf(S(o, "InstallDate"));
            if (inst.HasValue)
            {
                // Whole days since the OS install date; under 21 days adds a note.
                int gun = (int)(DateTime.Now - inst.Value).TotalDays;
                W("  Windows kurulum: " + inst.Value.ToString("dd.MM.yyyy") + "  (" + gun + " gun once)", ConsoleColor.Gray);
                if (gun < 21) Not("Windows sadece " + gun + " gun once kurulmus - olay gunlugu sifirlanmis, gecmis ariza kaydi gorunmez. Bu bilinçli bir gizleme olabilir.");
            }
            DateTime? last = Dmtf(S(o, "LastBootUpTime"));
            if (last.HasValue)
            {
                TimeSpan up = DateTime.Now - last.Value;
                // Total hours plus the remaining minutes, for example 26.5 hours prints "26 saat
                // 30 dk".
                W("  Acik kalma     : " + (int)up.TotalHours + " saat " + up.Minutes + " dk", ConsoleColor.Gray);
                if (up.TotalMinutes < 20) Not("PC " + (int)up.TotalMinutes + " dakikadir acik - sogukken her makine iyi calisir. En az 20-30 dk yuk altinda tut.");
            }
        }
        // Only the first matching licensing product is used, because of the break below.
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM SoftwareLicensingProduct WHERE PartialProductKey IS NOT NULL AND ApplicationID='55c92734-d682-4d71-983e-d6ec3f16059f'"))
        {
            uint ls = 0; try { ls = Convert.ToUInt32(o["LicenseStatus"]); } catch { }
            string ch = S(o, "ProductKeyChannel");
            W("  Windows lisans : " + (ls == 1 ? "Etkin" : "ETKIN DEGIL (kod " + ls + ")") + (ch == "" ? "" : "  / " + ch), ConsoleColor.Gray);
            // Any LicenseStatus other than 1 costs 8 health points as a warning.
            if (ls != 1) Ariza(8, "Windows lisansi etkin degil", false);
            if (ch.IndexOf("Volume", StringComparison.OrdinalIgnoreCase) >= 0) Not("Lisans kanali 'Volume' - kurumsal anahtar veya korsan aktivasyon olabilir, temiz kurulumda kaybolur");
            break;
        }
    }

    // ================================================================
    // ISLEMCI
    // ================================================================
    static void Islemci()
    {
        // Prints each processor and scores core count and low-power class for the chosen purpose;
        // on a system with several processor objects, each one adds its penalties again.
        Baslik("ISLEMCI");
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_Processor"))
        {
            string ad = S(o, "Name");
            int cores = 0, threads = 0;
            try { cores = Convert.ToInt32(o["NumberOfCores"]); } catch { }
            try { threads = Convert.ToInt32(o["NumberOfLogicalProcessors"]); } catch { }
            W("  Model          : " + ad, ConsoleColor.Gray);
            W("  Cekirdek       : " + cores + " cekirdek / " + threads + " thread", ConsoleColor.Gray);
            W("  Taban hiz      : " + S(o, "MaxClockSpeed") + " MHz   (su an " + S(o, "CurrentClockSpeed") + " MHz)", ConsoleColor.Gray);

            string adU = ad.ToUpperInvariant();
            // Low-power class is guessed from the name: a "U" suffix, " -U " or "U CPU" forms, or
            // the listed family names.
            bool dusukGuc = adU.Contains("U CPU") || adU.EndsWith("U") || adU.Contains("-U ") || adU.Contains("PENTIUM") || adU.Contains("CELERON") || adU.Contains("ATOM");

            // Unity derleme ve asset import cekirdekle olceklenir
            if (Amac == 1)
            {
                // Purpose 1: 1-2 cores cost 30 points and exactly 4 cost 10; 3, 6 or more cores
                // cost nothing here.
                if (cores > 0 && cores <= 2) Yetmez(30, "Sadece " + cores + " fiziksel cekirdek - Unity script derlemesi ve asset import cekirdekle olceklenir. Her degisiklikte 30-60 sn beklersin, Android build dakikalar surer.");
                else if (cores == 4)        Yetmez(10, "4 cekirdek - Unity calisir ama derleme sureleri uzun, konforlu degil");
                if (dusukGuc) Yetmez(12, "Dusuk guclu (U/Celeron sinifi) islemci - 15W limitte surekli calisirken saatlerce yuk altinda hiz dusurur");
            }
            else if (Amac == 3)
            {
                if (cores > 0 && cores <= 2) Yetmez(30, "2 cekirdek - modern oyunlarin cogu 4 cekirdek minimum istiyor");
                if (dusukGuc) Yetmez(15, "Dusuk guclu islemci - oyunda CPU darbogazi yapar");
            }
            else
            {
                // For purpose 2 only a single core is penalised.
                if (cores > 0 && cores < 2) Yetmez(15, "Tek cekirdek - gunluk kullanimda bile takilir");
            }

            ulong mx = U(o, "MaxClockSpeed"), cur = U(o, "CurrentClockSpeed");
            // A current clock under half of the maximum, for example 900 of 2400 MHz, adds a note.
            if (mx > 0 && cur > 0 && cur < mx * 0.5) Not("CPU su an taban hizin cok altinda (" + cur + "/" + mx + " MHz) - guc planina veya termal kisitlamaya bak");
            // Any non-empty status other than "OK" is a critical finding worth 20 points.
            string stat = S(o, "Status"); if (stat != "" && stat != "OK") Ariza(20, "CPU durumu 'OK' degil: " + stat, true);
        }
        // Uses the first ACPI zone with a valid value: 90 C or more is critical (12 points), 78 C
        // or more is a warning (5 points).
        foreach (ManagementObject o in Q(@"root\wmi", "SELECT * FROM MSAcpi_ThermalZoneTemperature"))
        {
            ulong t = U(o, "CurrentTemperature");
            if (t > 2000)
            {
                double c = t / 10.0 - 273.15;
                W("  Sicaklik (ACPI): " + c.ToString("0") + " C", ConsoleColor.Gray);
                if (c >= 90) Ariza(12, "Bosta sicaklik cok yuksek (" + c.ToString("0") + " C) - termal macun ve fan bakimi sart", true);
                else if (c >= 78) Ariza(5, "Bosta sicaklik yuksek (" + c.ToString("0") + " C)", false);
                break;
            }
        }
    }

    // ================================================================
    // RAM
    // ================================================================
    static void Bellek()
    {
        // Lists memory modules, scores total size against the purpose, adds upgrade costs and
        // works out single or dual channel from slot labels.
        Baslik("BELLEK (RAM)");
        ulong total = 0; int modul = 0; List<ulong> hizlar = new List<ulong>(); string tip = "";
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_PhysicalMemory"))
        {
            modul++;
            ulong cap = U(o, "Capacity"); total += cap;
            // ConfiguredClockSpeed is preferred; the rated Speed is used only when that is 0.
            ulong sp = U(o, "ConfiguredClockSpeed"); if (sp == 0) sp = U(o, "Speed");
            if (sp > 0) hizlar.Add(sp);
            uint t = 0; try { t = Convert.ToUInt32(o["SMBIOSMemoryType"]); } catch { }
            // Type codes map to a label, and a later module overwrites the label; unknown codes
            // keep whatever was found before.
            if (t == 34 || t == 35 || t == 36) tip = "DDR5"; else if (t == 26) tip = "DDR4"; else if (t == 24) tip = "DDR3";
            W("  Modul " + modul + "        : " + GB(cap) + "  " + sp + " MHz  " + S(o, "Manufacturer") + "  [" + S(o, "DeviceLocator") + "]", ConsoleColor.Gray);
        }
        int slotlar = 0;
        // If several memory arrays exist, the last one's slot count wins.
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_PhysicalMemoryArray"))
            try { slotlar = Convert.ToInt32(o["MemoryDevices"]); } catch { }
        W("  Toplam         : " + GB(total) + (tip == "" ? "" : "  " + tip) + "  /  " + modul + " modul" + (slotlar > 0 ? "  (" + slotlar + " slot)" : ""), ConsoleColor.Gray);

        double gb = total / 1024.0 / 1024 / 1024;
        // No capacity read at all ends the section without any penalty.
        if (gb <= 0) return;

        int min = Amac == 1 ? 16 : Amac == 3 ? 16 : 8;
        // The 0.5 GB slack lets 15.6 GB pass a 16 GB minimum. For example, 8 GB with purpose 1 is
        // not under 6, so it costs 20 points.
        if (gb < min - 0.5)
        {
            if (Amac == 1)
                Yetmez(gb < 6 ? 35 : 20, "RAM " + GB(total) + " - Unity Editor tek basina 4-6 GB kullanir. " + (gb < 6 ? "Bu makinede Unity acilmaz bile." : "Editor + tarayici + Android emulator birlikte calismaz."));
            else if (Amac == 3)
                Yetmez(gb < 6 ? 30 : 15, "RAM " + GB(total) + " - guncel oyunlar 16 GB istiyor");
            else
                Yetmez(gb < 5 ? 20 : 8, "RAM " + GB(total) + " - Windows 11 + tarayici sekmeleri icin dar");
            // RAM yukseltme maliyeti
            bool bosSlot = slotlar > modul;
            // A free slot is assumed when the array reports more slots than modules found; a
            // machine under 8 GB gets the lower cost range.
            if (gb < 8) Masraf("RAM yukseltme (" + tip + " " + (bosSlot ? "ek modul" : "modul degisimi") + ")", 2500, 6500);
            else        Masraf("RAM yukseltme (" + tip + ")", 2500, 7000);
            // Shown only when the slot count is known and all slots are taken.
            if (!bosSlot && slotlar > 0) Not("Bos RAM slotu yok - yukseltme icin mevcut modulu atmak gerekir, maliyet artar");
        }
        // Dual channel: moduller farkli kanallarda mi? Cift kanal bellek bant genisligini yaklasik iki katina cikarir.
        List<string> kanallar = new List<string>();
        // A second query reads only the slot labels, used to tell the memory channels apart.
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT DeviceLocator, BankLabel FROM Win32_PhysicalMemory"))
        {
            string yer = (S(o,"DeviceLocator") + " " + S(o,"BankLabel")).ToUpperInvariant();
            // A/B ayrimi: "CHANNEL A" / "CHANNEL B" veya "DIMM 0"/"DIMM 1" yazan makineler var
            string kanal = "?";
            // "CHANNELA-DIMM0" maps to A, "DIMM 1" maps to B, and a label matching none of the
            // patterns maps to "?".
            if (yer.Contains("CHANNELA") || yer.Contains("CHANNEL A") || (yer.Contains("DIMM 0") && !yer.Contains("CHANNEL")) || yer.Contains("DIMMA")) kanal = "A";
            else if (yer.Contains("CHANNELB") || yer.Contains("CHANNEL B") || yer.Contains("DIMM 1") || yer.Contains("DIMMB")) kanal = "B";
            if (!kanallar.Contains(kanal)) kanallar.Add(kanal);
        }
        // Iki farkli kanal bulunduysa ya da kanal ayirt edilemeyip iki+ modul varsa cift kanal sayilir.
        bool cift = kanallar.Count(k => k != "?") >= 2 || (kanallar.Contains("?") && modul >= 2);
        // Dual when two distinct known channels are found, or when a "?" is present with two or
        // more modules. Two modules both labelled A give only {A}, so single.
        string mod = modul>=2 && cift ? "Dual Channel (cift kanal)" : "Single Channel (tek kanal)";
        // Shows the average module size (total / count) and the slowest reported speed.
        W("  OZET           : " + (modul>0 ? modul + " x " + GB(total/(ulong)modul) : "?") + " " + tip + (hizlar.Count>0 ? "-" + hizlar.Min() : "") + "  -  " + mod,
          (modul>=2 && cift) ? ConsoleColor.Green : ConsoleColor.Yellow);
        // One module with more than one slot always adds the single-channel hint.
        if (modul == 1 && slotlar > 1) Not("Tek modul takili, ikinci slot bos - TEK KANAL calisiyor. Entegre grafikte %20-30, Unity derlemede belirgin kayip. Ayni boyutta ikinci modul takmak ucuz bir hizlandirma.");
        // Any speed difference between modules adds a note.
        if (hizlar.Count > 1 && hizlar.Distinct().Count() > 1) Not("RAM modulleri farkli hizlarda - hepsi en yavasin hizina duser");
    }

    // ================================================================
    // EKRAN KARTI
    // ================================================================
    static void EkranKarti()
    {
        // Lists every named display adapter with its VRAM, driver and mode, reads NVML details,
        // then scores the widest screen resolution found.
        Baslik("EKRAN KARTI / EKRAN");
        int enYuksekW = 0, enYuksekH = 0, enHz = 0;
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_VideoController"))
        {
            // Adapters without a name are skipped entirely.
            string ad = S(o, "Name"); if (ad == "") continue;
            ulong ram = U(o, "AdapterRAM");
            DateTime? dt = Dmtf(S(o, "DriverDate"));
            int w = (int)U(o, "CurrentHorizontalResolution"), h = (int)U(o, "CurrentVerticalResolution"), hz = (int)U(o, "CurrentRefreshRate");
            W("  " + ad, ConsoleColor.Gray);
            W("     VRAM        : " + (ram > 0 ? GB(ram) : "okunamadi"), ConsoleColor.Gray);
            W("     Surucu      : " + S(o, "DriverVersion") + (dt.HasValue ? "  (" + dt.Value.ToString("dd.MM.yyyy") + ")" : ""), ConsoleColor.Gray);
            // Keeps the resolution and refresh rate of the widest adapter mode seen across all
            // adapters.
            if (w > 0) { W("     Cozunurluk  : " + w + "x" + h + " @ " + hz + " Hz", ConsoleColor.Gray); if (w > enYuksekW) { enYuksekW = w; enYuksekH = h; enHz = hz; } }

            string hata = S(o, "ConfigManagerErrorCode");
            // A non-zero device error code is a critical finding worth 25 points.
            if (hata != "" && hata != "0") Ariza(25, "Ekran karti hata kodu veriyor (Aygit Yoneticisi kodu " + hata + ")", true);
            // Driver dates older than 1100 days (about 3 years) add a note.
            if (dt.HasValue && (DateTime.Now - dt.Value).TotalDays > 1100) Not("GPU surucusu " + dt.Value.ToString("MM.yyyy") + " tarihli - satici yillardir guncelleme yapmamis, guncel surucude sorun cikip cikmadigi bilinmiyor");
        }
        // Errors from the NVML section are ignored so the resolution scoring below still runs.
        try { GpuGucLimiti(); } catch { }

        if (enYuksekW > 0)
        {
            // Widths up to 1366 are scored as low: 15 points for purpose 1, 6 for purpose 3, a
            // note otherwise.
            if (enYuksekW <= 1366)
            {
                if (Amac == 1) Yetmez(15, "Ekran " + enYuksekW + "x" + enYuksekH + " - Unity Editor'de Scene + Game + Inspector + Console ayni anda sigmiyor, surekli pencere kaydirirsin");
                else if (Amac == 3) Yetmez(6, "Ekran " + enYuksekW + "x" + enYuksekH + " - dusuk cozunurluk");
                else Not("Ekran " + enYuksekW + "x" + enYuksekH + " - dusuk ama ofis isi icin idare eder");
            }
            if (enHz > 0 && enHz < 60) Not("Ekran yenileme hizi " + enHz + " Hz - dusuk, goz yorar");
        }
    }

    // ================================================================
    // DISK + SMART
    // ================================================================
    static void Diskler()
    {
        // For each physical disk, reads NVMe health data through NvmeOku and ATA SMART attributes
        // through WMI, then sums free space and scores capacity against the purpose.
        Baslik("DISKLER  (en kritik bolum)");

        // Saglik ozetleri
        Dictionary<string, byte[]> vendor = new Dictionary<string, byte[]>();
        // Both maps are keyed by upper-cased instance name and matched to disks through the PNP
        // device ID below.
        foreach (ManagementObject s in Q(@"root\wmi", "SELECT * FROM MSStorageDriver_FailurePredictData"))
        { try { vendor[S(s, "InstanceName").ToUpperInvariant()] = (byte[])s["VendorSpecific"]; } catch { } }
        Dictionary<string, bool> fail = new Dictionary<string, bool>();
        foreach (ManagementObject s in Q(@"root\wmi", "SELECT * FROM MSStorageDriver_FailurePredictStatus"))
        { try { fail[S(s, "InstanceName").ToUpperInvariant()] = Convert.ToBoolean(s["PredictFailure"]); } catch { } }

        ulong toplamDisk = 0;
        int diskSay = 0;
        // diskSay numbers disks in query order for the messages; it is not the physical drive
        // index.
        foreach (ManagementObject d in Q(@"root\cimv2", "SELECT * FROM Win32_DiskDrive"))
        {
            diskSay++;
            string model = S(d, "Model");
            string pnp = S(d, "PNPDeviceID").ToUpperInvariant();
            ulong size = U(d, "Size"); toplamDisk += size;
            // Physical drive number, used to build the device path in NvmeOku.
            int idx = (int)U(d, "Index");

            Console.WriteLine(); Rapor.Add("");
            W("  Disk " + diskSay + ": " + model + "   " + GB(size), ConsoleColor.White);
            W("     Arayuz      : " + S(d, "InterfaceType") + "   Bolum: " + S(d, "Partitions"), ConsoleColor.Gray);
            string st = S(d, "Status");
            // A status other than "OK" is critical and worth 35 points.
            if (st != "" && st != "OK") Ariza(35, "Disk " + diskSay + " durumu 'OK' degil: " + st, true);

            bool smartVarmi = false;

            // --- NVMe ---
            NvmeSaglik nv = NvmeOku(idx);
            // NVMe and ATA data can both be found for one disk; each source sets smartVarmi on its
            // own.
            if (nv.Ok)
            {
                smartVarmi = true;
                W("     >> NVMe SMART / Health Log okundu", ConsoleColor.DarkGreen);
                W("     Kullanilan omur       : %" + nv.KullanilanYuzde, ConsoleColor.Gray);
                W("     Calisma suresi        : " + nv.CalismaSaati + " saat  (~" + (nv.CalismaSaati / 8760.0).ToString("0.0") + " yil)", ConsoleColor.Gray);
                W("     Acilis sayisi         : " + nv.AcilisSayisi, ConsoleColor.Gray);
                W("     Toplam yazilan        : " + nv.YazilanTB.ToString("0.00") + " TB", ConsoleColor.Gray);
                W("     Toplam okunan         : " + nv.OkunanTB.ToString("0.00") + " TB", ConsoleColor.Gray);
                W("     Yedek hucre alani     : %" + nv.YedekAlan + "  (esik %" + nv.YedekEsik + ")", ConsoleColor.Gray);
                W("     Sicaklik              : " + nv.SicaklikC.ToString("0") + " C", ConsoleColor.Gray);
                W("     Guvensiz kapanma      : " + nv.GuvensizKapanma, ConsoleColor.Gray);
                W("     Medya/veri hatasi     : " + nv.MedyaHatasi, ConsoleColor.Gray);
                W("     Hata kaydi sayisi     : " + nv.HataKaydi + "   (bilgi amacli - tek basina ariza gostergesi degildir)", ConsoleColor.Gray);

                // Any set bit of the critical warning byte costs 55 points as critical.
                if (nv.KritikUyari != 0) Ariza(55, "Disk " + diskSay + ": NVMe KRITIK UYARI bayragi acik (0x" + nv.KritikUyari.ToString("X2") + ") - disk kendini arizali bildiriyor", true);
                if (nv.MedyaHatasi > 0) Ariza(35, "Disk " + diskSay + ": " + nv.MedyaHatasi + " medya/veri butunlugu hatasi - veri kaybi yasanmis", true);
                // Spare space is judged only when both values are non-zero; at or below the
                // threshold is critical.
                if (nv.YedekAlan > 0 && nv.YedekEsik > 0 && nv.YedekAlan <= nv.YedekEsik) Ariza(40, "Disk " + diskSay + ": Yedek hucre alani esigin altina inmis - disk omrunu doldurmus", true);
                // Wear thresholds: 85% used costs 40 (critical), 55% costs 20, and 25% costs 8;
                // under 20% costs nothing.
                if (nv.KullanilanYuzde >= 80) Ariza(40, "Disk " + diskSay + ": SSD omrunun %" + nv.KullanilanYuzde + "'i tuketilmis - degisim sart", true);
                else if (nv.KullanilanYuzde >= 50) Ariza(20, "Disk " + diskSay + ": SSD omrunun %" + nv.KullanilanYuzde + "'i tuketilmis", false);
                else if (nv.KullanilanYuzde >= 20) Ariza(8, "Disk " + diskSay + ": SSD omrunun %" + nv.KullanilanYuzde + "'i tuketilmis", false);
                // 25,000 hours is about 2.9 years of running time; above that only a note is
                // added.
                if (nv.CalismaSaati > 25000) Not("Disk " + diskSay + " " + (nv.CalismaSaati / 8760.0).ToString("0.0") + " yil boyunca acik kalmis - surekli acik bir sistemde calismis (madencilik/sunucu ihtimali)");
                if (nv.GuvensizKapanma > 200) Not("Disk " + diskSay + ": " + nv.GuvensizKapanma + " guvensiz kapanma - sik ani kapanma yasanmis (guc/pil sorunu gecmisi)");
                if (nv.SicaklikC >= 70) Ariza(8, "Disk " + diskSay + " sicak calisiyor (" + nv.SicaklikC.ToString("0") + " C)", false);
            }

            // --- ATA/SATA SMART ---
            string key = vendor.Keys.FirstOrDefault(k => k.StartsWith(pnp) || pnp.StartsWith(k.Replace("_0", "")));
            // A WMI key matches when it starts with the disk's PNP ID, or when the PNP ID starts
            // with the key after every "_0" is removed from it.
            if (key != null)
            {
                smartVarmi = true;
                byte[] v = vendor[key];
                // A predicted failure for the same key is critical and worth 60 points.
                if (fail.ContainsKey(key) && fail[key]) Ariza(60, "DISK " + diskSay + " SMART ARIZA UYARISI VERIYOR - disk olmek uzere", true);

                // SSD or hard disk is guessed only from "SSD" in the model name, which changes the
                // running-hour thresholds below.
                bool ssd = model.ToUpperInvariant().Contains("SSD");
                // The vendor block is read as a 2-byte header followed by up to 30 attribute
                // records of 12 bytes each.
                for (int sira = 0; sira < 30; sira++)
                {
                    int p = 2 + sira * 12;
                    // Stops at the first record that would run past the end of the array.
                    if (p + 11 >= v.Length) break;
                    int id = v[p];
                    if (id == 0) continue;
                    // Raw value is 6 little-endian bytes starting at record offset 5; the
                    // normalized value is the byte at offset 3.
                    ulong raw = 0; for (int i = 0; i < 6; i++) raw |= ((ulong)v[p + 5 + i]) << (8 * i);
                    int norm = v[p + 3];
                    switch (id)
                    {
                        case 5:
                            W("     Ayrilan sektor (05)   : " + raw, ConsoleColor.Gray);
                            // More than 50 reallocated sectors cost 50 points, 1-50 cost 25; both
                            // are critical.
                            if (raw > 50) Ariza(50, "Disk " + diskSay + ": " + raw + " ayrilmis bozuk sektor - disk cokuyor", true);
                            else if (raw > 0) Ariza(25, "Disk " + diskSay + ": " + raw + " ayrilmis bozuk sektor", true);
                            break;
                        case 9:
                            W("     Calisma suresi (09)   : " + raw + " saat  (~" + (raw / 8760.0).ToString("0.0") + " yil)", ConsoleColor.Gray);
                            // Running hours for a hard disk: over 35,000 costs 25 and over 20,000
                            // costs 12; an SSD over 20,000 costs 8.
                            if (!ssd && raw > 35000) Ariza(25, "Disk " + diskSay + " (HDD): " + raw + " saat calismis - omru dolmus", false);
                            else if (!ssd && raw > 20000) Ariza(12, "Disk " + diskSay + " (HDD): " + raw + " saat calismis - yasli", false);
                            else if (ssd && raw > 20000) Ariza(8, "Disk " + diskSay + " (SSD): " + raw + " saat calismis", false);
                            break;
                        case 12: W("     Acilis sayisi (12)    : " + raw, ConsoleColor.Gray); break;
                        case 0xBB:
                            if (raw > 0) Ariza(20, "Disk " + diskSay + ": " + raw + " duzeltilemeyen okuma hatasi (187)", true);
                            break;
                        case 0xC5:
                            W("     Bekleyen sektor (C5)  : " + raw, ConsoleColor.Gray);
                            if (raw > 0) Ariza(30, "Disk " + diskSay + ": " + raw + " bekleyen bozuk sektor - aktif bozulma", true);
                            break;
                        case 0xC6:
                            W("     Duzeltilemeyen (C6)   : " + raw, ConsoleColor.Gray);
                            if (raw > 0) Ariza(30, "Disk " + diskSay + ": " + raw + " duzeltilemeyen sektor", true);
                            break;
                        case 0xC7:
                            W("     Kablo/CRC hatasi (C7) : " + raw, ConsoleColor.Gray);
                            if (raw > 200) Ariza(8, "Disk " + diskSay + ": " + raw + " CRC hatasi - SATA kablo/port sorunu", false);
                            break;
                        case 0xAD: case 0xB1:
                            // Used life is shown as 100 minus the normalized value, for example
                            // norm 45 prints 55% used and costs 15 points.
                            W("     SSD yipranma (" + id + ")    : %" + (100 - norm) + " tuketilmis", ConsoleColor.Gray);
                            if (norm < 30) Ariza(35, "Disk " + diskSay + ": SSD omrunun %" + (100 - norm) + "'i tuketilmis", true);
                            else if (norm < 60) Ariza(15, "Disk " + diskSay + ": SSD omrunun %" + (100 - norm) + "'i tuketilmis", false);
                            break;
                        case 0xF1:
                            // Raw counts 512-byte units; totals of 0.05 TB or less are not
                            // printed.
                            double tb = raw * 512.0 / 1024 / 1024 / 1024 / 1024;
                            if (tb > 0.05) W("     Toplam yazilan (F1)   : " + tb.ToString("0.0") + " TB", ConsoleColor.Gray);
                            break;
                        case 0xC2:
                            // Only the lowest raw byte is used as the temperature, and values
                            // outside 6-119 are ignored.
                            ulong temp = raw & 0xFF;
                            if (temp > 5 && temp < 120) { W("     Sicaklik (194)        : " + temp + " C", ConsoleColor.Gray); if (temp >= 60) Ariza(8, "Disk " + diskSay + " sicakligi yuksek (" + temp + " C)", false); }
                            break;
                    }
                }
            }
            // Printed only when neither NVMe nor ATA data was found for this disk.
            if (!smartVarmi) W("     [!] SMART okunamadi - yonetici yetkisi yok, ya da disk USB/RAID arkasinda", ConsoleColor.Yellow);
        }

        // Bos alan
        Console.WriteLine(); Rapor.Add("");
        ulong bosToplam = 0;
        // Only local fixed drives are listed; free space is summed across them for the checks
        // below.
        foreach (ManagementObject s in Q(@"root\cimv2", "SELECT * FROM Win32_LogicalDisk WHERE DriveType=3"))
        {
            ulong size = U(s, "Size"), free = U(s, "FreeSpace");
            if (size == 0) continue;
            bosToplam += free;
            // Percent used, for example 500 GB size with 40 GB free gives 92% and costs 6 points.
            double dolu = 100.0 * (size - free) / size;
            W("  " + S(s, "DeviceID") + " " + GB(size) + "  -  %" + dolu.ToString("0") + " dolu  (" + GB(free) + " bos)  [" + S(s, "FileSystem") + "]", ConsoleColor.Gray);
            if (dolu > 90) Ariza(6, "Disk " + S(s, "DeviceID") + " %" + dolu.ToString("0") + " dolu - SSD bu doluluktan sonra belirgin yavaslar ve hizli yipranir", false);
        }

        double toplamGB = toplamDisk/1024.0/1024/1024;
        double bosGB = bosToplam/1024.0/1024/1024;

        // Total disk under 1 GB means sizes could not be read, so no capacity scoring is done.
        if (toplamGB < 1.0) return; // Okunamadi - sonuc dondurma

        // Thresholds depend on purpose: under 240 GB for 1, under 480 GB for 3, under 200 GB
        // otherwise, each adding an SSD cost line.
        if (Amac == 1)
        {
            if (toplamGB < 240)
            {
                Yetmez(25, "Toplam disk " + GB(toplamDisk) + " - Unity 6 + Android Build Support + SDK/NDK/JDK tek basina ~40 GB. Proje ve Library klasorleri ile 250 GB dolar.");
                Masraf("512 GB - 1 TB NVMe SSD", 1800, 4000);
            }
            else if (bosGB < 60) Not("Sadece " + GB(bosToplam) + " bos alan var - Unity kurulumu icin once temizlik gerekir");
        }
        else if (Amac == 3)
        {
            if (toplamGB < 480) { Yetmez(15, "Toplam disk " + GB(toplamDisk) + " - guncel oyunlar tek basina 60-150 GB"); Masraf("1 TB NVMe SSD", 3000, 4500); }
        }
        else
        {
            if (toplamGB < 200)
            {
                Yetmez(8, "Toplam disk " + GB(toplamDisk) + " - gunluk kullanim icin dar");
                Masraf("512 GB SSD", 1800, 2800);
            }
        }
    }

    // ================================================================
    // BATARYA
    // ================================================================
    static void Batarya()
    {
        // Reads design capacity, full-charge capacity and cycle count from three WMI classes; only
        // the first object of each is used.
        List<ManagementObject> statik = Q(@"root\wmi", "SELECT * FROM BatteryStaticData").ToList();
        List<ManagementObject> full = Q(@"root\wmi", "SELECT * FROM BatteryFullChargedCapacity").ToList();
        List<ManagementObject> cycle = Q(@"root\wmi", "SELECT * FROM BatteryCycleCount").ToList();
        // With neither capacity source found, the section heading is printed only on laptops, and
        // nothing is scored.
        if (statik.Count == 0 && full.Count == 0)
        {
            if (Laptop) { Baslik("BATARYA"); W("  Batarya bilgisi okunamadi (yonetici gerekli veya batarya yok)", ConsoleColor.Gray); }
            return;
        }
        Baslik("BATARYA");
        ulong designed = 0, current = 0, cycles = 0;
        foreach (ManagementObject o in statik) { designed = U(o, "DesignedCapacity"); break; }
        foreach (ManagementObject o in full) { current = U(o, "FullChargedCapacity"); break; }
        foreach (ManagementObject o in cycle) { cycles = U(o, "CycleCount"); break; }
        W("  Tasarim kapasite : " + designed + " mWh", ConsoleColor.Gray);
        W("  Su anki kapasite : " + current + " mWh", ConsoleColor.Gray);
        // Cycles over 800 cost 10 points; over 500 only add a note; 0 means unknown and is not
        // printed.
        if (cycles > 0)
        {
            W("  Sarj dongusu     : " + cycles, ConsoleColor.Gray);
            if (cycles > 800) Ariza(10, "Batarya " + cycles + " sarj dongusu gormus - omrunun sonunda", false);
            else if (cycles > 500) Not("Batarya " + cycles + " dongu gormus - tipik omur 500-1000 dongu, yarisini gecmis");
        }
        if (designed > 0 && current > 0)
        {
            // For example, 45,000 of 57,000 mWh gives 79%: shown in yellow, rated ORTA, and
            // costing 4 points as normal wear.
            double saglik = 100.0 * current / designed;
            W("  BATARYA SAGLIGI  : %" + saglik.ToString("0"), saglik < 60 ? ConsoleColor.Red : saglik < 80 ? ConsoleColor.Yellow : ConsoleColor.Green);
            string d = saglik >= 90 ? "COK IYI" : saglik >= 80 ? "IYI" : saglik >= 70 ? "ORTA" : saglik >= 55 ? "ZAYIF" : "BITMIS";
            W("  DURUM            : " + d, ConsoleColor.Gray);
            // Under 50% is critical with a replacement cost; under 70% is a warning with the same
            // cost range.
            if (saglik < 50) { Ariza(22, "Batarya sagligi %" + saglik.ToString("0") + " - bitmis, degisim gerekli", true); Masraf("Batarya degisimi", 1500, 3500); }
            else if (saglik < 70) { Ariza(12, "Batarya sagligi %" + saglik.ToString("0") + " - degisim yakin", false); Masraf("Batarya (yakinda)", 1500, 3500); }
            else if (saglik < 85) Ariza(4, "Batarya sagligi %" + saglik.ToString("0") + " - normal yipranma", false);
        }
    }

    // ================================================================
    // OLAY GUNLUGU
    // ================================================================
    static void OlayGunlugu()
    {
        // Counts System log events of six kinds over the last 60 days and penalises each kind by
        // how often it occurred.
        Baslik("OLAY GUNLUGU  (son 60 gun)");
        // Cutoff in DMTF form; local time is written with a "+000" offset, which WMI compares as
        // text.
        string dmtf = DateTime.Now.AddDays(-60).ToString("yyyyMMddHHmmss") + ".000000+000";
        Action<string,string,int,int,string> say = (aciklama, filtre, az, cok, oneri) =>
        {
            // Counting with Count() runs the whole query each time; a failed query counts as 0
            // events.
            int n = Q(@"root\cimv2", "SELECT TimeGenerated FROM Win32_NTLogEvent WHERE Logfile='System' AND " + filtre + " AND TimeGenerated >= '" + dmtf + "'").Count();
            W("  " + aciklama.PadRight(42) + ": " + n + " kayit", ConsoleColor.Gray);
            // One to four events take the smaller penalty as a warning; five or more take the
            // larger one as critical.
            if (n > 0) { if (n >= 5) Ariza(cok, aciklama + " - 60 gunde " + n + " kez. " + oneri, true); else Ariza(az, aciklama + " - 60 gunde " + n + " kez. " + oneri, false); }
        };
        say("Donanim hatasi (WHEA-Logger)", "SourceName='Microsoft-Windows-WHEA-Logger' AND EventType=1", 20, 40, "CPU/RAM/anakart/PCIe seviyesinde gercek donanim hatasi - en kotu sinyal.");
        say("Mavi ekran / cokme (BugCheck)", "SourceName='Microsoft-Windows-WER-SystemErrorReporting' AND EventCode=1001", 10, 22, "Sistem cokuyor.");
        say("Ani kapanma (Kernel-Power 41)", "SourceName='Microsoft-Windows-Kernel-Power' AND EventCode=41", 6, 15, "Guc kesintisi veya PSU/anakart sorunu.");
        say("Disk I/O hatasi (disk)", "(SourceName='disk' OR SourceName='Disk') AND EventType=1", 25, 40, "Diskte fiziksel okuma/yazma hatasi.");
        say("Depolama denetleyici hatasi", "SourceName LIKE '%stor%' AND EventType=1", 12, 25, "SATA/NVMe denetleyici veya kablo sorunu.");
        say("Dosya sistemi bozulmasi (Ntfs)", "SourceName='Ntfs' AND EventType=1", 8, 18, "Genelde disk sorununun habercisi.");
    }

    // ================================================================
    // EK KONTROLLER
    // ================================================================
    static void Ekstra()
    {
        // Reports TPM state and physical network adapters, then counts devices with a non-zero
        // device error code.
        Baslik("EK KONTROLLER");
        foreach (ManagementObject o in Q(@"root\cimv2\Security\MicrosoftTpm", "SELECT * FROM Win32_Tpm"))
        {
            // Nothing is printed when no TPM object is returned; a property that cannot be read
            // counts as disabled.
            bool en = false; try { en = Convert.ToBoolean(o["IsEnabled_InitialValue"]); } catch { }
            W("  TPM              : " + (en ? "Var ve etkin (Win11 uyumlu)" : "Var ama kapali"), ConsoleColor.Gray);
        }
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter=true"))
        {
            string ad = S(o, "Name");
            // Only adapters whose name contains one of the three words are listed.
            if (ad.IndexOf("Wi-Fi", StringComparison.OrdinalIgnoreCase) >= 0 || ad.IndexOf("Wireless", StringComparison.OrdinalIgnoreCase) >= 0 || ad.IndexOf("Ethernet", StringComparison.OrdinalIgnoreCase) >= 0)
                W("  Ag               : " + ad, ConsoleColor.Gray);
        }
        int hata = 0;
        foreach (ManagementObject o in Q(@"root\cimv2", "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode <> 0"))
        {
            string ad = S(o, "Name"); if (ad == "") ad = S(o, "DeviceID");
            hata++;
            // All problem devices are counted but only the first 8 are printed.
            if (hata <= 8) W("  [!] Sorunlu aygit: " + ad + "  (kod " + S(o, "ConfigManagerErrorCode") + ")", ConsoleColor.Gray);
        }
        // More than 5 problem devices is critical and worth 15 points; 1-5 costs 6 points.
        if (hata == 0) W("  Aygit yoneticisi : Temiz", ConsoleColor.Gray);
        else { W("  Aygit yoneticisi : " + hata + " sorunlu aygit", ConsoleColor.Gray); if (hata > 5) Ariza(15, hata + " aygit hata veriyor - eksik surucu veya bozuk donanim", true); else Ariza(6, hata + " aygit hata veriyor - genelde eksik surucu", false); }
    }

    // ================================================================
    // SONUC
    // ================================================================
    static void Sonuc()
    {
        // Clamps both scores at 0, since penalties can add up beyond 100.
        if (Saglik < 0) Saglik = 0; if (Uygunluk < 0) Uygunluk = 0;
        Console.WriteLine(); Rapor.Add("");
        Console.ForegroundColor = ConsoleColor.Yellow;
        Console.WriteLine("  ================================================");
        Console.ResetColor();
        Rapor.Add("  ================================================");

        if (Kritik.Count > 0)
        {
            W("  ARIZA / KRITIK BULGULAR", ConsoleColor.Red);
            foreach (string a in Kritik) W("   X  " + a, ConsoleColor.Red);
            Console.WriteLine(); Rapor.Add("");
        }
        if (Uyari.Count > 0)
        {
            W("  ARIZA UYARILARI", ConsoleColor.Yellow);
            foreach (string a in Uyari) W("   !  " + a, ConsoleColor.Yellow);
            Console.WriteLine(); Rapor.Add("");
        }
        if (Yetersiz.Count > 0)
        {
            W("  AMACA UYGUNLUK  (" + AmacAd + ")", ConsoleColor.Magenta);
            foreach (string a in Yetersiz) W("   >  " + a, ConsoleColor.Magenta);
            Console.WriteLine(); Rapor.Add("");
        }
        if (Bilgi.Count > 0)
        {
            W("  NOTLAR (puani etkilemez)", ConsoleColor.DarkCyan);
            foreach (string a in Bilgi) W("   i  " + a, ConsoleColor.DarkCyan);
            Console.WriteLine(); Rapor.Add("");
        }
        // Printed only when no fault, warning or suitability entry exists; notes do not count.
        if (Kritik.Count == 0 && Uyari.Count == 0 && Yetersiz.Count == 0)
            W("  Olculebilen alanlarda sorun bulunamadi.", ConsoleColor.Green);

        if (Maliyet.Count > 0)
        {
            W("  KULLANILABILIR HALE GETIRME MALIYETI", ConsoleColor.White);
            foreach (string m in Maliyet) W(m, ConsoleColor.White);
            W("   = TOPLAM EK MASRAF: ~" + MaliyetMin.ToString("N0") + " - " + MaliyetMax.ToString("N0") + " TL", ConsoleColor.White);
            W("     (kaba tahmin - guncel fiyatlara mutlaka bak, RAM/SSD fiyatlari oynak)", ConsoleColor.DarkGray);
            if (Fiyat > 0)
            {
                // For example, a price of 20,000 with costs of 2,500-6,500 prints a total of
                // 22,500-26,500 TL.
                W("   = GERCEK MALIYET: " + Fiyat.ToString("N0") + " + " + MaliyetMin.ToString("N0") + "-" + MaliyetMax.ToString("N0") + " = ~" + (Fiyat+MaliyetMin).ToString("N0") + " - " + (Fiyat+MaliyetMax).ToString("N0") + " TL", ConsoleColor.White);
                W("     Bu butceyle sifir/daha yeni ne alinir, ona bak.", ConsoleColor.DarkGray);
            }
            Console.WriteLine(); Rapor.Add("");
        }

        if (TestDurumu.Count > 0)
        {
            W("  TEST DURUMU", ConsoleColor.White);
            foreach (string t in TestDurumu) W("   -  " + t, ConsoleColor.DarkGray);
            Console.WriteLine(); Rapor.Add("");
        }

        // --- Iki ayri puan, iki ayri bant ---
        // Donanim iyi ama amaca uygun degilse iki puan ayri yazilir.
        int bSag  = Band(Saglik);
        // Each score maps to a band from 0 (F) to 5 (A) through Band.
        int bUyg  = Band(Uygunluk);
        // Cihazin durumunu TEK harfle ozetlerken iki puandan da kotusunu esas aliyoruz.
        int bDurum = Math.Min(bSag, bUyg);

        // The overall verdict uses the worse band: health 92 (A) with suitability 58 (D) gives D.
        BandCiz("DONANIM SAGLIGI", Saglik, bSag);
        BandCiz("AMACA UYGUNLUK",  Uygunluk, bUyg, AmacAd);
        Console.WriteLine(); Rapor.Add("");

        // --- Renkli puan bandi (rapor dosyasi icin METIN olarak da yazilir) ---
        BandCetveli(bDurum);
        Console.WriteLine(); Rapor.Add("");

        // When only suitability pulled the verdict down, health is band C or better and there is
        // no critical finding, the fixed band text is replaced by one saying no fault was found.
        string acikl = (bUyg < bSag && bSag >= 3 && Kritik.Count == 0) ? "Cihazda ariza bulunmadi. Puani dusuren sey " + AmacAd + " icin yetersiz donanim." : BandAciklama(bDurum);
        Console.ForegroundColor = BandRenk(bDurum);
        Console.WriteLine("     SONUC:  " + BandHarf(bDurum) + "  ·  " + BandAd(bDurum));
        Console.WriteLine("     " + acikl);
        Console.ResetColor();
        Rapor.Add("     SONUC:  " + BandHarf(bDurum) + "  -  " + BandAd(bDurum));
        Rapor.Add("     " + acikl);

        // Donanim iyi ama amaca uygun degilse ikisi de ayri ayri satirda dursun
        if (bUyg < bSag)
        {
            // Shown whenever suitability is in a lower band than health, even alongside the fixed
            // band text.
            string alt = "     (Donanim daha iyi durumda; puani dusuren sey " + AmacAd + " icin yetersizlik.)";
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.WriteLine(alt);
            Console.ResetColor();
            Rapor.Add(alt);
        }

        Console.WriteLine();
        Console.ForegroundColor = ConsoleColor.DarkGray;
        Console.WriteLine("     Bu arac olcum yapar, tavsiye vermez. Karar senin.");
        Console.WriteLine("  ================================================");
        Console.ResetColor();
        Rapor.Add(""); Rapor.Add("     Bu arac olcum yapar, tavsiye vermez. Karar senin.");
        Rapor.Add("  ================================================"); Rapor.Add("");
        // These closing lines go to the file only, not to the console.
        Rapor.Add("  Bu arac sadece YAZILIMLA OKUNABILEN verileri kontrol eder.");
        Rapor.Add("  Elle bakilacaklar: ekran olu piksel / leke, klavye tum tuslar,");
        Rapor.Add("  mentese sikligi, kasa catlagi, sisme batarya, sivi temasi izi,");
        Rapor.Add("  fan sesi, yuk altinda sicaklik, hoparlor, kamera, tum USB portlari.");
    }

    // ---------------- Renkli puan bandi ----------------
    // 0-24 F, 25-44 E, 45-59 D, 60-74 C, 75-89 B, 90-100 A
    static int Band(int p)
    {
        // For example, 72 returns 3 (C) and 24 returns 0 (F); negative scores also end at 0.
        if (p >= 90) return 5;
        if (p >= 75) return 4;
        if (p >= 60) return 3;
        if (p >= 45) return 2;
        if (p >= 25) return 1;
        return 0;
    }
    /// <summary>
    /// Any value outside 1..5 falls through to the F colour.
    /// </summary>
    static ConsoleColor BandRenk(int b)
    {
        switch (b)
        {
            case 5: return ConsoleColor.Green;          // A
            case 4: return ConsoleColor.DarkGreen;      // B
            case 3: return ConsoleColor.Yellow;         // C
            case 2: return ConsoleColor.DarkYellow;     // D
            case 1: return ConsoleColor.Red;            // E
            default: return ConsoleColor.DarkRed;       // F
        }
    }
    static string BandHarf(int b)
    {
        // Index must be 0..5, which Band always returns; other values throw.
        string[] h = { "F", "E", "D", "C", "B", "A" };
        return h[b];
    }
    static string BandAd(int b)
    {
        string[] h = { "KRITIK", "RISKLI", "ZAYIF", "ORTA", "IYI", "MUKEMMEL" };
        return h[b];
    }
    static string BandAciklama(int b)
    {
        switch (b)
        {
            case 5: return "Olculebilen alanlarda hicbir sorun bulunmadi.";
            case 4: return "Kucuk eksikler var. Pazarlik payi dogurur, engel degil.";
            case 3: return "Belirgin eksikler var. Fiyata yansimasi gerekir.";
            case 2: return "Yukseltme veya onarim maliyeti yuksek. Toplam maliyeti hesapla.";
            case 1: return "Ariza belirtileri var. Kisa vadede masraf cikmasi kuvvetle muhtemel.";
            default: return "Ciddi ariza tespit edildi. Onarim maliyeti cihaz degerini asabilir.";
        }
    }

    // 20 hucreli cizgi + renkli cetvel
    static void BandCiz(string etiket, int puan, int b, string ek = "")
    {
        // One cell per 5 points: 72 gives Math.Round(14.4) = 14 '#' and 6 '.'.
        int dolu = (int)Math.Round(puan / 5.0);
        if (dolu > 20) dolu = 20; if (dolu < 0) dolu = 0;
        string cizgi = new string('#', dolu) + new string('.', 20 - dolu);
        Console.Write("     " + etiket.PadRight(17) + ": ");
        Console.ForegroundColor = BandRenk(b);
        Console.Write("[" + cizgi + "] " + puan.ToString().PadLeft(3) + "/100  " + BandHarf(b) + " " + BandAd(b));
        Console.ResetColor();
        Console.WriteLine(ek == "" ? "" : "   (" + ek + ")");
        // The same line without colour goes to Rapor so the file shows the bar as text.
        Rapor.Add("     " + etiket.PadRight(17) + ": [" + cizgi + "] " + puan.ToString().PadLeft(3) + "/100  " + BandHarf(b) + " " + BandAd(b) + (ek == "" ? "" : "   (" + ek + ")"));
    }

    // Alt satirda F..A harflerini renkli goster
    static void BandCetveli(int aktif)
    {
        // Builds plain-text copies of both rows while drawing them in colour, so Rapor gets the
        // same ruler.
        string harfSat = "     ";
        string etiketSat = "     ";
        Console.Write("     ");
        for (int i = 0; i <= 5; i++)
        {
            Console.ForegroundColor = BandRenk(i);
            // The active band is drawn filled; every other band is drawn as dots.
            Console.Write(i == aktif ? "[#####]" : " ..... ");
            Console.ResetColor();
            harfSat += (i == aktif ? "[#####]" : " ..... ");
            etiketSat += "  " + BandHarf(i) + "    ";
        }
        Console.WriteLine();
        Console.Write("     ");
        for (int i = 0; i <= 5; i++)
        {
            Console.ForegroundColor = BandRenk(i);
            Console.Write("  " + BandHarf(i) + "    ");
            Console.ResetColor();
        }
        Console.WriteLine();
        Console.ForegroundColor = ConsoleColor.DarkGray;
        // These ranges have to match the thresholds in Band.
        Console.WriteLine("      0-24  25-44  45-59 60-74  75-89 90-100");
        Console.ResetColor();
        Rapor.Add("     PUAN BANDI:"); Rapor.Add(harfSat); Rapor.Add(etiketSat); Rapor.Add("      0-24  25-44  45-59 60-74  75-89 90-100");
    }

    static void Kaydet()
    {
        try
        {
            // Saves to the Desktop, or to the current directory when no Desktop path exists.
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) dir = Directory.GetCurrentDirectory();
            // The name has minute precision, so two runs within the same minute write to the same
            // file.
            string yol = Path.Combine(dir, "PC_Kontrol_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".txt");

            // Rapor metninin SHA-256 ozeti eklenir; metin degisirse ozet tutmaz.
            // Bu bir imza degildir: raporu yazan herkes ozeti yeniden hesaplayabilir.
            string govde = string.Join(Environment.NewLine, Rapor);
            string ozet;
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                // The hash covers only the joined Rapor lines, before the footer lines are
                // appended and before the file encoding adds a BOM.
                byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(govde));
                // Keeps the first 16 hex characters, meaning the first 8 bytes of the SHA-256
                // value.
                ozet = BitConverter.ToString(h).Replace("-", "").Substring(0, 16);
            }
            govde += Environment.NewLine + Environment.NewLine
                  + "  Rapor imzasi (SHA-256/16): " + ozet
                  + Environment.NewLine + "  Rapor metninde tek karakter degisirse bu imza tutmaz."
                  + Environment.NewLine + "  Yine de en guvenlisi: programi CIHAZIN BASINDA kendin calistir."
                  + Environment.NewLine;

            // Written as UTF-8 with a BOM; an existing file at the same path is replaced.
            File.WriteAllText(yol, govde, new UTF8Encoding(true));
            Console.WriteLine(); Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.WriteLine("  Rapor kaydedildi: " + yol);
            Console.ResetColor();
        }
        catch (Exception ex) { Console.WriteLine("  Rapor kaydedilemedi: " + ex.Message); }
    }
}

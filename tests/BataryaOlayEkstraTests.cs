/*
 * Checks the battery section, the System event log counts and the extra checks (TPM, physical
 * network adapters, Device Manager errors) by feeding WMI instances and reading the report. Two
 * helpers build instances from plain numbers: Batarya makes the three battery classes and Olay
 * makes one log event dated relative to now. Assertions pin both the listed values and the marker
 * each finding gets: X critical, ! warning, i note.
 */
using Xunit;
using static Makine;

// Batarya, olay gunlugu ve ek kontroller
public class BataryaOlayEkstraTests
{
    static string Batarya(int tasarim, int simdi, int dongu)
    {
        return I(@"root\wmi BatteryStaticData", "uint32 DesignedCapacity = " + tasarim)
            + I(@"root\wmi BatteryFullChargedCapacity", "uint32 FullChargedCapacity = " + simdi)
            + I(@"root\wmi BatteryCycleCount", "uint32 CycleCount = " + dongu);
    }

    [Fact]
    public void Batarya_KapasiteDonguSaglikDurum()
    {
        // 45000 / 60000 = 75%, rated ORTA with a normal-wear warning. 612 cycles only earns a
        // note.
        Makine m = new Makine(Batarya(60000, 45000, 612)).Calistir();
        Assert.Contains("  BATARYA\n  ----------\n  Tasarim kapasite : 60000 mWh\n  Su anki kapasite : 45000 mWh\n  Sarj dongusu     : 612\n  BATARYA SAGLIGI  : %75\n  DURUM            : ORTA\n", m.Rapor);
        Assert.Contains("   !  Batarya sagligi %75 - normal yipranma\n", m.Rapor);
        Assert.Contains("   i  Batarya 612 dongu gormus", m.Rapor);
    }

    [Fact]
    public void Batarya_YariyaInmisVeCokDongu_KritikVeDegisimMasrafi()
    {
        // 24000 / 60000 = 40% is rated BITMIS and critical. 900 cycles is a warning, and the
        // replacement cost appears.
        Makine m = new Makine(Batarya(60000, 24000, 900)).Calistir();
        Assert.Contains("  DURUM            : BITMIS\n", m.Rapor);
        Assert.Contains("   X  Batarya sagligi %40 - bitmis, degisim gerekli\n", m.Rapor);
        Assert.Contains("   !  Batarya 900 sarj dongusu gormus - omrunun sonunda\n", m.Rapor);
        Assert.Contains("   + Batarya degisimi                   ~1.500 - 3.500 TL\n", m.Rapor);
    }

    /// <summary>
    /// tip is the EventType value, gunOnce the event age in days through Tarih, and log defaults to
    /// System.
    /// </summary>
    static string Olay(string kaynak, int kod, int tip, double gunOnce, string log = "System")
    {
        return I("Win32_NTLogEvent", "string Logfile = " + log, "string SourceName = " + kaynak, "uint16 EventCode = " + kod,
            "uint8 EventType = " + tip, "datetime TimeGenerated = " + Tarih(gunOnce));
    }

    [Fact]
    public void OlayGunlugu_AltiSayimVeCezalari()
    {
        // Six different sources, each once within 60 days. A single hit is only a warning, yet
        // together they pull hardware health down to 19.
        Makine m = new Makine(Olay("Microsoft-Windows-WHEA-Logger", 17, 1, 3) + Olay("Microsoft-Windows-WER-SystemErrorReporting", 1001, 1, 10)
            + Olay("Microsoft-Windows-Kernel-Power", 41, 1, 20) + Olay("disk", 7, 1, 30) + Olay("stornvme", 11, 1, 40) + Olay("Ntfs", 55, 1, 50)).Calistir();
        Assert.Contains("  OLAY GUNLUGU  (son 60 gun)\n  --------------------------\n"
            + "  Donanim hatasi (WHEA-Logger)              : 1 kayit\n  Mavi ekran / cokme (BugCheck)             : 1 kayit\n"
            + "  Ani kapanma (Kernel-Power 41)             : 1 kayit\n  Disk I/O hatasi (disk)                    : 1 kayit\n"
            + "  Depolama denetleyici hatasi               : 1 kayit\n  Dosya sistemi bozulmasi (Ntfs)            : 1 kayit\n", m.Rapor);
        Assert.Contains("   !  Donanim hatasi (WHEA-Logger) - 60 gunde 1 kez. CPU/RAM", m.Rapor);
        Assert.Contains("   !  Dosya sistemi bozulmasi (Ntfs) - 60 gunde 1 kez.", m.Rapor);
        Assert.Contains("     DONANIM SAGLIGI  : [####................]  19/100  F KRITIK\n", m.Rapor);
    }

    [Fact]
    public void OlayGunlugu_BesKezKritik_EskiUyariVeBaskaGunlukSayilmaz()
    {
        // Counts cover only the last 60 days and the System log. The WHEA entry at 61 days and the
        // code 19 / type 2 entry drop out. Only one of the two disk code 51 entries counts, and
        // the Ntfs entry in the Application log gives 0.
        string wmi = Olay("Microsoft-Windows-WHEA-Logger", 17, 1, 61) + Olay("Microsoft-Windows-WHEA-Logger", 19, 2, 1)
            + Olay("Disk", 51, 1, 2) + Olay("disk", 51, 2, 2) + Olay("Ntfs", 55, 1, 2, "Application");
        // Five type 1 WHEA code 17 events at 1, 11, 21, 31 and 41 days make the count 5, which
        // moves the finding from ! to X.
        for (int i = 0; i < 5; i++) wmi += Olay("Microsoft-Windows-WHEA-Logger", 17, 1, 1 + i * 10);
        Makine m = new Makine(wmi).Calistir();
        Assert.Contains("  Donanim hatasi (WHEA-Logger)              : 5 kayit\n", m.Rapor);
        Assert.Contains("  Disk I/O hatasi (disk)                    : 1 kayit\n", m.Rapor);
        Assert.Contains("  Dosya sistemi bozulmasi (Ntfs)            : 0 kayit\n", m.Rapor);
        Assert.Contains("   X  Donanim hatasi (WHEA-Logger) - 60 gunde 5 kez.", m.Rapor);
    }

    [Fact]
    public void Ekstra_TpmFizikselAglarTemizAygitlar()
    {
        // The Wi-Fi Direct adapter has PhysicalAdapter false and is left out. A PnP device with
        // error code 0 leaves Device Manager reported as Temiz.
        Makine m = new Makine(I(@"root\cimv2\Security\MicrosoftTpm Win32_Tpm", "boolean IsEnabled_InitialValue = true")
            + I("Win32_NetworkAdapter", "string Name = Intel(R) Ethernet Connection I219-V", "boolean PhysicalAdapter = true")
            + I("Win32_NetworkAdapter", "string Name = Microsoft Wi-Fi Direct Virtual Adapter", "boolean PhysicalAdapter = false")
            + I("Win32_NetworkAdapter", "string Name = Intel(R) Wireless-AC 9560", "boolean PhysicalAdapter = true")
            + I("Win32_PnPEntity", "string Name = USB Root Hub", "uint32 ConfigManagerErrorCode = 0")).Calistir();
        Assert.Contains("  EK KONTROLLER\n  -------------\n  TPM              : Var ve etkin (Win11 uyumlu)\n"
            + "  Ag               : Intel(R) Ethernet Connection I219-V\n  Ag               : Intel(R) Wireless-AC 9560\n  Aygit yoneticisi : Temiz\n", m.Rapor);
    }

    [Fact]
    public void Ekstra_AltiSorunluAygitKritik_TpmKapali()
    {
        // This device has only a DeviceID, so the report names it by DeviceID. Code 28 and later
        // code 1 are printed as given.
        string wmi = I(@"root\cimv2\Security\MicrosoftTpm Win32_Tpm", "boolean IsEnabled_InitialValue = false")
            + I("Win32_PnPEntity", @"string DeviceID = ACPI\VPC2004\0", "uint32 ConfigManagerErrorCode = 28");
        // Five more devices with code 1 make six in all, enough for a critical X finding.
        for (int i = 1; i < 6; i++) wmi += I("Win32_PnPEntity", "string Name = Aygit " + i, "uint32 ConfigManagerErrorCode = 1");
        Makine m = new Makine(wmi).Calistir();
        Assert.Contains("  TPM              : Var ama kapali\n", m.Rapor);
        Assert.Contains("  [!] Sorunlu aygit: ACPI\\VPC2004\\0  (kod 28)\n  [!] Sorunlu aygit: Aygit 1  (kod 1)\n", m.Rapor);
        Assert.Contains("  [!] Sorunlu aygit: Aygit 5  (kod 1)\n  Aygit yoneticisi : 6 sorunlu aygit\n", m.Rapor);
        Assert.Contains("   X  6 aygit hata veriyor - eksik surucu veya bozuk donanim\n", m.Rapor);
    }
}

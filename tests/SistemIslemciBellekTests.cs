/*
 * Checks the system, processor and memory sections of the report. Sistem, Islemci and Modul turn a
 * few numbers into WMI instances, with dates given as days before now through Tarih. The tests
 * assert printed values and the findings that depend on purpose: the same hardware yields
 * different notes under Unity, office or game answers.
 */
using System;
using Xunit;
using static Makine;

// Sistem, islemci ve bellek
public class SistemIslemciBellekTests
{
    /// <summary>
    /// Both licensing entries share this ApplicationID.
    /// </summary>
    const string Lisans = "string ApplicationID = 55c92734-d682-4d71-983e-d6ec3f16059f";

    /// <summary>
    /// kasa fills ChassisTypes. biosGun, kurulumGun and acilisGun are ages in days for the BIOS
    /// date, the install date and the last boot. lisans supplies the keyed product's status lines.
    /// </summary>
    static string Sistem(string kasa, double biosGun, double kurulumGun, double acilisGun, string lisans)
    {
        return I("Win32_ComputerSystem", "string Manufacturer = LENOVO", "string Model = ThinkPad T480", "uint16 PCSystemType = 1")
            + I("Win32_SystemEnclosure", "uint16[] ChassisTypes = " + kasa, "string SerialNumber = PF1ABC23")
            + I("Win32_BaseBoard", "string Manufacturer = LENOVO", "string Product = 20L5CTO1WW")
            + I("Win32_BIOS", "string SMBIOSBIOSVersion = N24ET75W", "datetime ReleaseDate = " + Tarih(biosGun))
            + I("Win32_OperatingSystem", "string Caption = Microsoft Windows 10 Pro", "string OSArchitecture = 64-bit", "string BuildNumber = 19045",
                "datetime InstallDate = " + Tarih(kurulumGun), "datetime LastBootUpTime = " + Tarih(acilisGun))
            // anahtari olmayan urun sayilmaz
            + I("SoftwareLicensingProduct", Lisans, "uint32 LicenseStatus = 0")
            + I("SoftwareLicensingProduct", Lisans, "string PartialProductKey = 8HVX7", lisans);
    }

    [Fact]
    public void Sistem_BilgileriYazar_KasadanDizustuAnlasilir()
    {
        // Chassis 10 reads as Dizustu. 1095.5 days gives ~3,0 years, 1.5 days of uptime gives 36
        // saat 0 dk, and LicenseStatus 1 is shown as Etkin with the channel.
        Makine m = new Makine(Sistem("10", 1095.5, 400, 1.5, "uint32 LicenseStatus = 1\nstring ProductKeyChannel = Retail")).Calistir();
        Assert.Contains("  Marka / Model  : LENOVO ThinkPad T480\n  Kasa tipi      : Dizustu\n  Seri no        : PF1ABC23\n  Anakart        : LENOVO 20L5CTO1WW\n", m.Rapor);
        Assert.Contains("  BIOS           : N24ET75W  (" + DateTime.Now.AddDays(-1095.5).ToString("dd.MM.yyyy") + ")\n  Tahmini yas    : ~3,0 yil\n", m.Rapor);
        Assert.Contains("  Isletim sistemi: Microsoft Windows 10 Pro 64-bit  build 19045\n  Windows kurulum: " + DateTime.Now.AddDays(-400).ToString("dd.MM.yyyy") + "  (400 gun once)\n", m.Rapor);
        Assert.Contains("  Acik kalma     : 36 saat 0 dk\n  Windows lisans : Etkin  / Retail\n", m.Rapor);
        // A laptop without battery instances still gets a battery line saying it could not be
        // read.
        Assert.Contains("  Batarya bilgisi okunamadi", m.Rapor);
        Assert.Contains("sorun bulunamadi", m.Rapor);
    }

    [Fact]
    public void Sistem_EskiBiosYeniKurulumLisanssizVolume_MasaustuKasa()
    {
        // Chassis 3 is a desktop, so no battery section appears. 9.2 * 365 days gives ~9 years,
        // 5.5 days prints as 5 gun, and 10.5 / 1440 days is 10.5 minutes, shown as 10. Status 5 is
        // printed with its code.
        Makine m = new Makine(Sistem("3", 9.2 * 365, 5.5, 10.5 / 1440, "uint32 LicenseStatus = 5\nstring ProductKeyChannel = Volume:GVLK")).Calistir();
        Assert.Contains("  Kasa tipi      : Masaustu\n", m.Rapor);
        Assert.DoesNotContain("BATARYA", m.Rapor);
        Assert.Contains("  Windows lisans : ETKIN DEGIL (kod 5)  / Volume:GVLK\n", m.Rapor);
        Assert.Contains("   !  Windows lisansi etkin degil\n", m.Rapor);
        Assert.Contains("   >  Platform ~9 yasinda - yeni Unity", m.Rapor);
        Assert.Contains("   i  Sistem ~9 yasinda", m.Rapor);
        Assert.Contains("   i  Windows sadece 5 gun once kurulmus", m.Rapor);
        Assert.Contains("   i  PC 10 dakikadir acik", m.Rapor);
        Assert.Contains("   i  Lisans kanali 'Volume'", m.Rapor);
    }

    /// <summary>
    /// Logical processors are cores * 2, hence 4 cekirdek / 8 thread. acpi is in tenths of kelvin:
    /// (3232 - 2732) / 10 = 50 C.
    /// </summary>
    static string Islemci(string ad, int cekirdek, int max, int simdi, string durum, int acpi)
    {
        return I("Win32_Processor", "string Name = " + ad, "uint32 NumberOfCores = " + cekirdek, "uint32 NumberOfLogicalProcessors = " + cekirdek * 2,
                "uint32 MaxClockSpeed = " + max, "uint32 CurrentClockSpeed = " + simdi, "string Status = " + durum)
            + I(@"root\wmi MSAcpi_ThermalZoneTemperature", "uint32 CurrentTemperature = " + acpi);
    }

    [Fact]
    public void Islemci_ModelCekirdekHizSicaklik()
    {
        Makine m = new Makine(Islemci("Intel(R) Core(TM) i5-9300H CPU @ 2.40GHz", 4, 2400, 2400, "OK", 3232)).Calistir();
        Assert.Contains("  Model          : Intel(R) Core(TM) i5-9300H CPU @ 2.40GHz\n  Cekirdek       : 4 cekirdek / 8 thread\n  Taban hiz      : 2400 MHz   (su an 2400 MHz)\n  Sicaklik (ACPI): 50 C\n", m.Rapor);
        Assert.Contains("   >  4 cekirdek - Unity calisir", m.Rapor);
        Assert.DoesNotContain("ARIZA", m.Rapor);
    }

    [Fact]
    public void Islemci_AmacaGoreCekirdekDusukGucDurumVeSicaklik()
    {
        // 3632 gives 90 C, a critical idle temperature. The Degraded status and 500 of 1100 MHz
        // each add their own line.
        Makine unity = new Makine(Islemci("Intel(R) Celeron(R) N4020 CPU @ 1.10GHz", 2, 1100, 500, "Degraded", 3632)).Calistir();
        Assert.Contains("   >  Sadece 2 fiziksel cekirdek", unity.Rapor);
        Assert.Contains("   >  Dusuk guclu (U/Celeron sinifi) islemci", unity.Rapor);
        Assert.Contains("   X  CPU durumu 'OK' degil: Degraded\n", unity.Rapor);
        Assert.Contains("   X  Bosta sicaklik cok yuksek (90 C)", unity.Rapor);
        Assert.Contains("   i  CPU su an taban hizin cok altinda (500/1100 MHz)", unity.Rapor);

        // Under the game purpose, two cores and the low-power class get game-specific wording.
        // 3532 gives 80 C, a warning rather than X.
        Makine oyun = new Makine(Islemci("Intel(R) Core(TM) i3-7020U", 2, 2300, 2300, "OK", 3532)).Calistir("3\n1\n\n");
        Assert.Contains("   >  2 cekirdek - modern oyunlarin", oyun.Rapor);
        Assert.Contains("   >  Dusuk guclu islemci - oyunda CPU darbogazi yapar\n", oyun.Rapor);
        Assert.Contains("   !  Bosta sicaklik yuksek (80 C)\n", oyun.Rapor);
    }

    /// <summary>
    /// The long literal 1073741824L keeps gb * 2^30 from overflowing int. 8 GiB already exceeds
    /// int.MaxValue.
    /// </summary>
    static string Modul(int gb, int hiz, int tip, string yer, string banka = "BANK 0")
    {
        return I("Win32_PhysicalMemory", "uint64 Capacity = " + gb * 1073741824L, "uint32 ConfiguredClockSpeed = " + hiz, "uint32 SMBIOSMemoryType = " + tip,
            "string Manufacturer = Samsung", "string DeviceLocator = " + yer, "string BankLabel = " + banka);
    }

    const string IkiSlot = "[root\\cimv2 Win32_PhysicalMemoryArray]\nuint16 MemoryDevices = 2\n";

    [Fact]
    public void Bellek_ModullerToplamTipSlotVeCiftKanal()
    {
        // ChannelA and ChannelB locators give dual channel. Type 26 prints as DDR4.
        Makine m = new Makine(Modul(8, 3200, 26, "ChannelA-DIMM0") + Modul(8, 3200, 26, "ChannelB-DIMM0") + IkiSlot).Calistir();
        Assert.Contains("  Modul 1        : 8 GB  3200 MHz  Samsung  [ChannelA-DIMM0]\n  Modul 2        : 8 GB  3200 MHz  Samsung  [ChannelB-DIMM0]\n", m.Rapor);
        Assert.Contains("  Toplam         : 16 GB  DDR4  /  2 modul  (2 slot)\n  OZET           : 2 x 8 GB DDR4-3200  -  Dual Channel (cift kanal)\n", m.Rapor);
        Assert.Contains("sorun bulunamadi", m.Rapor);

        // iki modul de DIMM 0, kanal BankLabel'da
        Makine amd = new Makine(Modul(8, 3200, 26, "DIMM 0", "P0 CHANNEL A") + Modul(8, 3200, 26, "DIMM 0", "P0 CHANNEL B") + IkiSlot).Calistir();
        Assert.Contains("2 x 8 GB DDR4-3200  -  Dual Channel (cift kanal)\n", amd.Rapor);
    }

    [Fact]
    public void Bellek_TekModulIkiSlot_KarisikHiz_DoluSlot_AmacaGoreEksik()
    {
        // One module in two slots gives single channel and a plain DDR4 upgrade cost, since a slot
        // is free.
        Makine tek = new Makine(Modul(8, 3200, 26, "DIMM A") + IkiSlot).Calistir();
        Assert.Contains("  OZET           : 1 x 8 GB DDR4-3200  -  Single Channel (tek kanal)\n", tek.Rapor);
        Assert.Contains("   i  Tek modul takili, ikinci slot bos - TEK KANAL", tek.Rapor);
        Assert.Contains("   >  RAM 8 GB - Unity Editor tek basina 4-6 GB kullanir. Editor + tarayici", tek.Rapor);
        Assert.Contains("   + RAM yukseltme (DDR4)               ~2.500 - 7.000 TL\n", tek.Rapor);

        // With 1600 and 1333 MHz modules the summary shows 1333. Type 24 prints as DDR3. Both
        // slots are full, so the cost line says module replacement and a no-free-slot note
        // appears. Purpose 2 calls 4 GB tight.
        Makine ofis = new Makine(Modul(2, 1600, 24, "DIMM 0") + Modul(2, 1333, 24, "DIMM 1") + IkiSlot).Calistir("2\n1\n\n");
        Assert.Contains("  OZET           : 2 x 2 GB DDR3-1333  -  Dual Channel (cift kanal)\n", ofis.Rapor);
        Assert.Contains("   >  RAM 4 GB - Windows 11 + tarayici sekmeleri icin dar\n", ofis.Rapor);
        Assert.Contains("   + RAM yukseltme (DDR3 modul degisimi)", ofis.Rapor);
        Assert.Contains("   i  Bos RAM slotu yok", ofis.Rapor);
        Assert.Contains("   i  RAM modulleri farkli hizlarda", ofis.Rapor);
    }
}

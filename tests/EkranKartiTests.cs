/*
 * Checks the graphics section built from Win32_VideoController and the NVML values read from
 * nvml.txt, above all the power limit (TGP). Kart builds one adapter with driver age, display
 * lines and a Device Manager error code. The tests vary purpose, power limit and display to show
 * how the same card gets different purpose notes and scores.
 */
using System;
using Xunit;
using static Makine;

// Ekran karti, ekran ve NVML'den guc limiti (TGP)
public class EkranKartiTests
{
    /// <summary>
    /// ekran is raw property lines inserted as given, so an empty string leaves out resolution and
    /// refresh.
    /// </summary>
    static string Kart(string ad, int gun, string ekran, int hata)
    {
        return I("Win32_VideoController", "string Name = " + ad, "uint32 AdapterRAM = 4293918720", "string DriverVersion = 32.0.15.6094",
            "datetime DriverDate = " + Tarih(gun), ekran, "uint32 ConfigManagerErrorCode = " + hata);
    }

    /// <summary>
    /// 1366x768 at 40 Hz triggers both the low-resolution and the low-refresh notes.
    /// </summary>
    const string Ekran1366 = "uint32 CurrentHorizontalResolution = 1366\nuint32 CurrentVerticalResolution = 768\nuint32 CurrentRefreshRate = 40";

    [Fact]
    public void EkranKarti_DenetleyiciVeNvmlDegerleri()
    {
        string wmi = Kart("NVIDIA GeForce RTX 4060 Laptop GPU", 100, "uint32 CurrentHorizontalResolution = 2560\nuint32 CurrentVerticalResolution = 1600\nuint32 CurrentRefreshRate = 165", 0);
        // Power values are in milliwatts, so 115000 prints as 115 W. memory_total 8589934592 bytes
        // gives 8,0 GB, while the WMI AdapterRAM shows 4 GB.
        string nvml = "name = NVIDIA GeForce RTX 4060 Laptop GPU\nmemory_total = 8589934592\npower_limit = 115000\ndefault_power_limit = 115000\n"
            + "enforced_power_limit = 115000\nmax_clock = 2370\npcie_gen = 4\npcie_width = 8\ntemperature = 41\n";
        Makine m = new Makine(wmi, nvml).Calistir();
        Assert.Contains("  NVIDIA GeForce RTX 4060 Laptop GPU\n     VRAM        : 4 GB\n     Surucu      : 32.0.15.6094  (" + DateTime.Now.AddDays(-100).ToString("dd.MM.yyyy")
            + ")\n     Cozunurluk  : 2560x1600 @ 165 Hz\n", m.Rapor);
        Assert.Contains("  >> NVIDIA sürücüsünden okundu (NVML)\n     GPU              : NVIDIA GeForce RTX 4060 Laptop GPU\n     VRAM (gercek)    : 8,0 GB\n"
            + "     GUC LIMITI (TGP) : 115 W\n     Max GPU clock    : 2370 MHz\n     PCIe             : Gen4 x8\n     Anlik sicaklik   : 41 C  (bosta)\n", m.Rapor);
        Assert.Contains("   i  GPU guc limiti 115 W - yuksek performansli surum, iyi\n", m.Rapor);
        Assert.DoesNotContain("ARIZA", m.Rapor);
    }

    [Fact]
    public void Tgp50AltiOyundaDahaCokDusurur_DenetleyiciHataEskiSurucuDusukEkran()
    {
        // Error code 43 is a critical finding, and a 1200-day-old driver earns a note carrying its
        // month and year.
        string wmi = Kart("NVIDIA GeForce RTX 3050 Laptop GPU", 1200, Ekran1366, 43);
        Makine unity = new Makine(wmi, "power_limit = 45000\n").Calistir();
        Assert.Contains("     GUC LIMITI (TGP) : 45 W\n", unity.Rapor);
        Assert.Contains("   >  GPU guc limiti sadece 45 W", unity.Rapor);
        Assert.Contains("   >  Ekran 1366x768 - Unity Editor'de", unity.Rapor);
        // Purpose changes both wording and score on the same hardware: 79 for Unity here and 76
        // for Oyun below.
        Assert.Contains("  79/100  B IYI   (Unity", unity.Rapor);
        Assert.Contains("   X  Ekran karti hata kodu veriyor (Aygit Yoneticisi kodu 43)\n", unity.Rapor);
        Assert.Contains("   i  GPU surucusu " + DateTime.Now.AddDays(-1200).ToString("MM.yyyy") + " tarihli", unity.Rapor);
        Assert.Contains("   i  Ekran yenileme hizi 40 Hz - dusuk, goz yorar\n", unity.Rapor);

        Makine oyun = new Makine(wmi, "power_limit = 45000\n").Calistir("3\n1\n\n");
        Assert.Contains("   >  Ekran 1366x768 - dusuk cozunurluk\n", oyun.Rapor);
        Assert.Contains("  76/100  B IYI   (Oyun)", oyun.Rapor);
    }

    [Fact]
    public void ZorlananLimitEsas_VarsayilanFarkliysaGosterilir_UstSeride70AltiNot()
    {
        // The enforced limit 60000 is reported as the TGP, and the differing default of 80 W is
        // shown in parentheses. The answers pick purpose 2.
        Makine m = new Makine(Kart("NVIDIA GeForce RTX 4060 Laptop GPU", 30, Ekran1366, 0),
            "name = NVIDIA GeForce RTX 4060 Laptop GPU\npower_limit = 80000\ndefault_power_limit = 80000\nenforced_power_limit = 60000\n").Calistir("2\n1\n\n");
        Assert.Contains("     GUC LIMITI (TGP) : 60 W   (varsayilan 80 W)\n", m.Rapor);
        Assert.Contains("   i  GPU guc limiti 60 W - orta seviye ayar", m.Rapor);
        Assert.Contains("   i  Ekran 1366x768 - dusuk ama ofis isi icin idare eder\n", m.Rapor);
    }

    [Fact]
    public void GucLimitiYoksaOkunamadi()
    {
        // Without any power_limit key the TGP line reads OKUNAMADI and an info note follows.
        Makine m = new Makine(Kart("NVIDIA GeForce MX450", 30, "", 0), "name = NVIDIA GeForce MX450\n").Calistir();
        Assert.Contains("     GPU              : NVIDIA GeForce MX450\n     GUC LIMITI (TGP) : OKUNAMADI\n", m.Rapor);
        Assert.Contains("   i  GPU guc limiti (TGP) okunamadi", m.Rapor);
    }
}

/*
 * Covers the timed modes: the CPU load test (mode 2, 180 s) and the monitoring mode (mode 3, 300
 * s). Yuk builds CPU and GPU readings, and Sonra rewrites a file mid-run so readings change while
 * the program samples them. Each long test sits in its own class so classes can run side by side
 * under the assembly's parallel setting, while tests inside one class run one after another.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static Makine;

// Yuk testi (180 sn) ve izleme (300 sn): siniflar ayri, yan yana kosarlar.
static class Yuk
{
    /// <summary>
    /// yuzde is the _Total performance percent of nominal. The per-core row at 10 does not affect
    /// results: 150% of 2600 gives the asserted 3900. 3332 gives 60 C, and BatteryStatus 2 means on
    /// mains while 1 means on battery.
    /// </summary>
    public static string Cpu(int yuzde, int pilDurumu)
    {
        return I("Win32_Processor", "string Name = Intel(R) Core(TM) i7-10750H CPU @ 2.60GHz", "uint32 MaxClockSpeed = 2592")
            + I("Win32_PerfFormattedData_Counters_ProcessorInformation", "string Name = _Total", "uint64 PercentProcessorPerformance = " + yuzde)
            + I("Win32_PerfFormattedData_Counters_ProcessorInformation", "string Name = 0,0", "uint64 PercentProcessorPerformance = 10")
            + I(@"root\wmi MSAcpi_ThermalZoneTemperature", "uint32 CurrentTemperature = 3332")
            + I("Win32_Battery", "uint16 BatteryStatus = " + pilDurumu);
    }

    /// <summary>
    /// Utilization 5 is too low to count as a GPU load.
    /// </summary>
    public const string BostaGpu = "temperature = 45\npower_usage = 10000\nutilization = 5\nclock = 300\n";

    // Calisirken makinenin bir dosyasini degistirir (canli sensor gibi)
    public static void Sonra(Makine m, int saniye, string dosya, string icerik)
    {
        // The task is not awaited. It fires after the delay while the program is still sampling
        // and replaces the whole file.
        Task.Run(() => { Thread.Sleep(saniye * 1000); File.WriteAllText(Path.Combine(m.Klasor, dosya), icerik); });
    }
}

public class YukTestiTests
{
    [Fact]
    public void YukTesti_SabitHiz_KisitlamaYok()
    {
        // Purpose 1, mode 2 load test. The idle GPU leaves GPU marked as not tested.
        Makine m = new Makine(Yuk.Cpu(150, 2), Yuk.BostaGpu).Calistir("1\n2\n\n");
        Assert.Contains("Test modu: Yuk testi (3 dk)\n", m.Rapor);
        Assert.Contains("  Guvenlik: hicbir ayar degistirilmez", m.Cikti);
        Assert.Contains("  Baslatmak icin ENTER, vazgecmek icin ESC:", m.Cikti);
        Assert.Contains("sn kaldi | CPU 3900 MHz 60C | GPU 45C 10W %5 300MHz", m.Cikti);
        // Speed stays at 3900 from first to last samples, so the drop is 0% and 150% of base is
        // kept.
        Assert.Contains("  CPU nominal hiz       : 2600 MHz\n  Testte gorulen zirve  : 3900 MHz  (nominalin %150'i)\n  Ilk olcumler ort.     : 3900 MHz\n"
            + "  Son olcumler ort.     : 3900 MHz\n  Hiz dususu            : %0\n  ACPI sicaklik (max)   : 60 C\n"
            + "  Son hiz / taban hiz   : %150   (taban hiz korunuyor)\n  >> Termal kisitlama YOK.\n", m.Rapor);
        Assert.Contains("  TEST DURUMU\n   -  CPU yuk testi   : YAPILDI - kisitlama yok (taban hiz korundu)\n   -  GPU yuk testi   : TEST EDILMEDI (yuk olusmadi, kullanim %5)\n", m.Rapor);
    }
}

public class YukTestiKisitlamaTests
{
    [Fact]
    public void YukTesti_HizTabanAltinaDuserse_AgirTermalKisitlama()
    {
        Makine m = new Makine(Yuk.Cpu(150, 2), Yuk.BostaGpu);
        // After 100 s the reading becomes 80%, i.e. 2080 MHz. (3900 - 2080) / 3900 = 46.7%,
        // printed as %47, and 80% is below base.
        Yuk.Sonra(m, 100, "wmi.txt", Yuk.Cpu(80, 2));
        m.Calistir("1\n2\n\n");
        Assert.Contains("  Son hiz / taban hiz   : %80   <-- taban hizin ALTINDA\n", m.Rapor);
        Assert.Contains("   X  CPU yuk altinda %47 hiz kaybetti (3900 -> 2080 MHz), sicaklik 60 C'ye ulasti - AGIR TERMAL KISITLAMA", m.Rapor);
        Assert.Contains("   -  CPU yuk testi   : YAPILDI - agir termal kisitlama\n", m.Rapor);
    }
}

public class IzlemeTests
{
    [Fact]
    public void Izleme_OyunSirasindaGpuZirveleriVeKisitlamaNedenleri()
    {
        Makine m = new Makine(Yuk.Cpu(100, 2), Yuk.BostaGpu);
        // The GPU is hot and loaded from 60 s to 200 s, then idle again. The report keeps the
        // peaks: 88 C, 95000 mW as 95 W, 97%.
        Yuk.Sonra(m, 60, "nvml.txt", "temperature = 88\npower_usage = 95000\nutilization = 97\nclock = 1800\nthrottle_reasons = 0x24\n");
        Yuk.Sonra(m, 200, "nvml.txt", Yuk.BostaGpu);
        // Purpose 3 with mode 3 starts the 300 s monitoring run, where the CPU is not loaded.
        m.Calistir("3\n3\n\n");
        Assert.Contains("Test modu: Izleme modu (5 dk)\n", m.Rapor);
        Assert.Contains("  IZLEME MODU  (300 sn)", m.Rapor);
        Assert.Contains("  SIMDI bir oyun veya benchmark baslat.", m.Cikti);
        Assert.Contains("  CPU: yuk testi yapilmadi (izleme modu).\n", m.Rapor);
        Assert.Contains("  GPU en yuksek sicaklik: 88 C\n  GPU en yuksek guc     : 95 W\n  GPU en yuksek kullanim: %97\n"
            + "  GPU kisitlama nedeni  : TERMAL (sicaklik), guc limiti (yazilim)\n", m.Rapor);
        Assert.Contains("   !  GPU termal kisitlamaya girdi (88 C) - sogutma yetersiz\n   !  GPU sicakligi 88 C - yuksek, termal bakim gerekli\n", m.Rapor);
        Assert.Contains("   -  CPU yuk testi   : YAPILMADI (izleme modu)\n   -  GPU yuk testi   : YAPILDI (kullanim %97, en yuksek 88 C)\n", m.Rapor);
    }
}

public class YukTestiHizliDallarTests
{
    [Fact]
    public void Bataryada_SonucGecersiz_NvidiaYoksaGpuTestEdilmedi()
    {
        // BatteryStatus 1 marks the CPU result invalid, and with no nvml.txt the GPU is not
        // tested.
        Makine m = new Makine(Yuk.Cpu(100, 1)).Calistir("1\n2\n\n");
        Assert.Contains("  [!] Cihaz PRIZE TAKILI DEGIL.", m.Cikti);
        Assert.Contains("  >> SONUC GECERSIZ: cihaz bataryada calisiyordu.\n", m.Rapor);
        Assert.Contains("   i  Yuk testi batarya uzerinde yapildi", m.Rapor);
        Assert.Contains("  GPU: TEST EDILMEDI - NVIDIA disi ekran karti veya surucu yok.\n", m.Rapor);
        Assert.Contains("   -  CPU yuk testi   : GECERSIZ (bataryada yapildi)\n   -  GPU yuk testi   : TEST EDILMEDI (NVIDIA disi kart / surucu yok)\n", m.Rapor);
    }

    [Fact]
    public void Gpu90Cde_IlkOrnektenSonraDurur()
    {
        // A first GPU sample at 90 C stops the test at once, leaving too few frequency samples for
        // any CPU result.
        Makine m = new Makine(Yuk.Cpu(100, 2), "temperature = 90\nutilization = 99\n").Calistir("1\n2\n\n");
        Assert.Contains("  [!] GPU 90 C'yi gecti - test guvenlik icin durduruldu.\n", m.Rapor);
        Assert.Contains("  CPU: yeterli frekans olcumu alinamadi, sonuc uretilmedi.\n", m.Rapor);
        Assert.Contains("   i  Yuk testi tamamlanmadan durduruldu", m.Rapor);
        Assert.Contains("   -  CPU yuk testi   : OLCULEMEDI (frekans sayaci okunamadi)\n   -  GPU yuk testi   : YAPILDI (kullanim %99, en yuksek 90 C)\n", m.Rapor);
    }
}

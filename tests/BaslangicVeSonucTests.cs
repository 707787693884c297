/*
 * Drives the whole program through Makine and checks the opening dialogue, the closing verdict
 * section and the saved report file. Each test writes machine data, pipes answers on standard
 * input, then asserts on console text (Cikti) and report text (Rapor). Answers are purpose, test
 * mode and asking price, one per line, so "3\n1\n12.500 TL\n" picks purpose 3 (Oyun), mode 1
 * (Hizli kontrol) and a price echoed verbatim.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using static Makine;

// Baslangic, sonuc ve kaydedilen rapor
public class BaslangicVeSonucTests
{
    [Fact]
    public void Baslangic_YoneticiDegilseUyarir_AmacModVeFiyatRaporBasinda()
    {
        // Passing false runs the program through setpriv as uid 65534, so it sees no administrator
        // rights and prints the warning and restart prompt.
        Makine m = new Makine("").Calistir("3\n1\n12.500 TL\n", false);
        Assert.Contains("IKINCI EL PC KONTROL  v2", m.Cikti);
        Assert.Contains("[!] YONETICI YETKISI YOK - disk SMART verisi okunamaz.", m.Cikti);
        Assert.Contains("Yonetici olarak yeniden baslatilsin mi? (E/H):", m.Cikti);
        Assert.Contains("Test modu: Hizli kontrol\nKullanim amaci: Oyun   /   Istenen fiyat: 12.500 TL\n", m.Rapor);
    }

    [Fact]
    public void Baslangic_GecersizSecimBirOlur_BosFiyatBilinmez_YoneticiyeSorulmaz()
    {
        // Purpose 5 and mode 9 are out of range and both fall back to choice 1. The empty price
        // line drops the price part, so the purpose line ends right after the name. Running as
        // root, no YONETICI text appears.
        Makine m = new Makine("").Calistir("5\n9\n\n");
        Assert.DoesNotContain("YONETICI", m.Cikti);
        Assert.Contains("Test modu: Hizli kontrol\nKullanim amaci: Unity / yazilim gelistirme\n", m.Rapor);
    }

    [Fact]
    public void Sonuc_ListelerMaliyetPuanlarBantVeKarar()
    {
        // 4294967296 bytes is one 4 GiB module filling the only slot, and 22500 of 50000 mWh gives
        // 45% battery health, a critical finding.
        string wmi = I("Win32_PhysicalMemory", "uint64 Capacity = 4294967296", "uint32 Speed = 2666", "uint32 SMBIOSMemoryType = 26")
            + I("Win32_PhysicalMemoryArray", "uint16 MemoryDevices = 1")
            + I(@"root\wmi BatteryStaticData", "uint32 DesignedCapacity = 50000")
            + I(@"root\wmi BatteryFullChargedCapacity", "uint32 FullChargedCapacity = 22500");
        Makine m = new Makine(wmi).Calistir("1\n1\n20000\n");
        Assert.Contains("  ARIZA / KRITIK BULGULAR\n   X  Batarya sagligi %45 - bitmis, degisim gerekli\n", m.Rapor);
        Assert.Contains("  AMACA UYGUNLUK  (Unity / yazilim gelistirme)\n   >  RAM 4 GB - Unity Editor tek basina 4-6 GB kullanir. Bu makinede Unity acilmaz bile.\n", m.Rapor);
        Assert.Contains("  NOTLAR (puani etkilemez)\n   i  Bos RAM slotu yok", m.Rapor);
        // Bounds add separately: 2.500 + 1.500 = 4.000 and 6.500 + 3.500 = 10.000. The RAM line
        // says module replacement because the single slot is taken.
        Assert.Contains("   + RAM yukseltme (DDR4 modul degisimi) ~2.500 - 6.500 TL\n   + Batarya degisimi                   ~1.500 - 3.500 TL\n   = TOPLAM EK MASRAF: ~4.000 - 10.000 TL\n", m.Rapor);
        // The entered price is added to both bounds: 20.000 + 4.000 = 24.000 and 20.000 + 10.000 =
        // 30.000.
        Assert.Contains("   = GERCEK MALIYET: 20.000 + 4.000-10.000 = ~24.000 - 30.000 TL\n", m.Rapor);
        Assert.Contains("     DONANIM SAGLIGI  : [################....]  78/100  B IYI\n", m.Rapor);
        Assert.Contains("     AMACA UYGUNLUK   : [#############.......]  65/100  C ORTA   (Unity / yazilim gelistirme)\n", m.Rapor);
        Assert.Contains("     PUAN BANDI:\n      .....  .....  ..... [#####] .....  ..... \n       F      E      D      C      B      A    \n      0-24  25-44", m.Rapor);
        // The verdict C follows the lower of the two scores (65 against 78).
        Assert.Contains("     SONUC:  C  -  ORTA\n     Belirgin eksikler var. Fiyata yansimasi gerekir.\n     (Donanim daha iyi durumda;", m.Rapor);
        // The console separates grade and word with a middle dot where the file uses a hyphen.
        Assert.Contains("     SONUC:  C  ·  ORTA", m.Cikti);

        // kritik bulgu yoksa dusuk puanin sebebi amaca uygunluk diye yazilir
        Makine yetersiz = new Makine(I("Win32_PhysicalMemory", "uint64 Capacity = 8589934592")).Calistir();
        Assert.Contains("     SONUC:  B  -  IYI\n     Cihazda ariza bulunmadi. Puani dusuren sey Unity / yazilim gelistirme icin yetersiz donanim.\n", yetersiz.Rapor);
    }

    [Fact]
    public void Sonuc_BulguYoksaA_PuanSifirinAltinaInmez()
    {
        Makine temiz = new Makine("").Calistir();
        Assert.Contains("  Olculebilen alanlarda sorun bulunamadi.\n", temiz.Rapor);
        Assert.Contains("100/100  A MUKEMMEL", temiz.Rapor);
        Assert.Contains("     SONUC:  A  -  MUKEMMEL\n     Olculebilen alanlarda hicbir sorun bulunmadi.\n", temiz.Rapor);

        // kritik uyari + medya hatasi + yedek alan: 130 puan
        Makine bitik = new Makine(I("Win32_DiskDrive", "uint32 Index = 0"), null, "0: 01 00 00 05 0a\n160: 03\n").Calistir();
        Assert.Contains("     DONANIM SAGLIGI  : [....................]   0/100  F KRITIK\n", bitik.Rapor);
        Assert.Contains("     SONUC:  F  -  KRITIK\n     Ciddi ariza tespit edildi.", bitik.Rapor);
    }

    [Fact]
    public void Kaydet_MasaustuYoksaCalismaKlasorune_BomluVeOzetiGovdesiyleTutar()
    {
        Makine m = new Makine("").Calistir();
        Assert.Equal(Path.Combine(m.Klasor, "calisma"), Path.GetDirectoryName(m.RaporYolu));
        Assert.Matches(@"^PC_Kontrol_\d{8}_\d{4}\.txt$", Path.GetFileName(m.RaporYolu));
        Assert.Contains("  Rapor kaydedildi: " + m.RaporYolu, m.Cikti);
        // File.ReadAllText strips this UTF-8 byte order mark, so Rapor itself starts with the
        // title.
        Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, File.ReadAllBytes(m.RaporYolu).Take(3));

        // The marker is 31 characters (two newlines plus 29), so the digest starts at i + 31.
        int i = m.Rapor.IndexOf("\n\n  Rapor imzasi (SHA-256/16): ");
        string govde = m.Rapor.Substring(0, i);
        // The digest is the first 16 uppercase hex characters of SHA-256 over the UTF-8 body
        // before the marker. Any change to that body breaks the match.
        string ozet = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(govde))).Substring(0, 16);
        Assert.StartsWith("IKINCI EL PC KONTROL RAPORU v2", govde);
        Assert.Equal(ozet, m.Rapor.Substring(i + 31, 16));
    }

    [Fact]
    public void Kaydet_MasaustuVarsaOraya()
    {
        Makine m = new Makine("");
        // HOME points at Klasor, so a Desktop folder created before Calistir receives the report
        // instead of calisma.
        Directory.CreateDirectory(Path.Combine(m.Klasor, "Desktop"));
        m.Calistir();
        Assert.Equal(Path.Combine(m.Klasor, "Desktop"), Path.GetDirectoryName(m.RaporYolu));
    }
}

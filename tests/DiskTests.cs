/*
 * Exercises disk reporting for NVMe health logs, ATA SMART attributes, partitions and total
 * capacity. Disk builds a Win32_DiskDrive entry whose PNPDeviceID ties it to the SMART instances
 * from Ata. Bolum adds a logical drive. NVMe log text goes to PhysicalDrive<N> files matched by
 * disk index. The tests compare the printed attribute block per disk and the finding thresholds
 * for wear, bad sectors, hours, temperature and fullness.
 */
using System.Collections.Generic;
using Xunit;
using static Makine;

// Diskler (NVMe log, ATA SMART, bolumler, toplam boyut)
public class DiskTests
{
    /// <summary>
    /// Size is gb * 1073741824 (2^30). Interface and partition count are fixed, and pnp is the key
    /// Ata must reuse.
    /// </summary>
    static string Disk(int index, string model, long gb, string pnp)
    {
        return I("Win32_DiskDrive", "uint32 Index = " + index, "string Model = " + model, "uint64 Size = " + gb * 1073741824,
            "string InterfaceType = SCSI", "uint32 Partitions = 2", "string Status = OK", "string PNPDeviceID = " + pnp);
    }

    // ATA SMART: (id, normal deger, ham deger) uclusu basina 12 bayt
    static string Ata(string pnp, bool ariza, params long[] a)
    {
        // The list starts with two entries, then 12 per attribute: id, two zeros, the normal value
        // twice, six raw bytes low byte first and a zero. Raw 5000 becomes 136 19 0 0 0 0.
        List<string> b = new List<string> { "16", "0" };
        for (int i = 0; i < a.Length; i += 3)
        {
            b.Add(a[i] + " 0 0 " + a[i + 1] + " " + a[i + 1]);
            for (int k = 0; k < 6; k++) b.Add(((a[i + 2] >> (8 * k)) & 255).ToString());
            b.Add("0");
        }
        // InstanceName is pnp plus "_0" in both classes. PredictFailure is written from
        // bool.ToString, giving True or False.
        return I(@"root\wmi MSStorageDriver_FailurePredictData", "string InstanceName = " + pnp + "_0", "uint8[] VendorSpecific = " + string.Join(" ", b))
            + I(@"root\wmi MSStorageDriver_FailurePredictStatus", "string InstanceName = " + pnp + "_0", "boolean PredictFailure = " + ariza);
    }

    /// <summary>
    /// tip is the Win32_LogicalDisk DriveType: 3 fixed, 2 removable.
    /// </summary>
    static string Bolum(string ad, int tip, long gb, long bosGb)
    {
        return I("Win32_LogicalDisk", "string DeviceID = " + ad, "uint32 DriveType = " + tip, "string FileSystem = NTFS",
            "uint64 Size = " + gb * 1073741824, "uint64 FreeSpace = " + bosGb * 1073741824);
    }

    [Fact]
    public void Diskler_NvmeLoguAtaSmartVeBolumler()
    {
        // Disk 0 gets its data from the nvme text (PhysicalDrive0). Disk 1 gets ATA attributes 5,
        // 9, 12, 0xC2 (194), 0xC5, 0xC6 and 0xC7. E: is removable.
        string wmi = Disk(0, "SAMSUNG MZVLB512HBJQ", 512, "NVME0") + Disk(1, "ST1000LM035", 1000, @"SCSI\DISK&PROD_ST1000\4&1")
            + Ata(@"SCSI\DISK&PROD_ST1000\4&1", false, 5, 100, 0, 9, 90, 5000, 12, 100, 800, 0xC2, 35, 35, 0xC5, 100, 0, 0xC6, 100, 0, 0xC7, 200, 0)
            + Bolum("C:", 3, 500, 200) + Bolum("E:", 2, 16, 1);
        string nvme = "# saglikli disk\n0: 00 39 01 64 0a 03\n32: 80 84 1e\n48: 40 42 0f\n112: f4 01\n128: b0 04\n144: 14\n176: 05\n";
        Makine m = new Makine(wmi, null, nvme).Calistir();
        // Disks are numbered from 1 in the report. LANG tr_TR makes decimals use commas.
        Assert.Contains("  Disk 1: SAMSUNG MZVLB512HBJQ   512 GB\n     Arayuz      : SCSI   Bolum: 2\n     >> NVMe SMART / Health Log okundu\n"
            + "     Kullanilan omur       : %3\n     Calisma suresi        : 1200 saat  (~0,1 yil)\n     Acilis sayisi         : 500\n"
            + "     Toplam yazilan        : 0,47 TB\n     Toplam okunan         : 0,93 TB\n     Yedek hucre alani     : %100  (esik %10)\n"
            + "     Sicaklik              : 40 C\n     Guvensiz kapanma      : 20\n     Medya/veri hatasi     : 0\n     Hata kaydi sayisi     : 5 ", m.Rapor);
        // 5000 hours / 8760 is about 0,6 years. Attribute 194 reports its raw value 35 as the
        // temperature.
        Assert.Contains("  Disk 2: ST1000LM035   1,0 TB\n     Arayuz      : SCSI   Bolum: 2\n     Ayrilan sektor (05)   : 0\n"
            + "     Calisma suresi (09)   : 5000 saat  (~0,6 yil)\n     Acilis sayisi (12)    : 800\n     Sicaklik (194)        : 35 C\n"
            + "     Bekleyen sektor (C5)  : 0\n     Duzeltilemeyen (C6)   : 0\n     Kablo/CRC hatasi (C7) : 0\n", m.Rapor);
        // 200 GB free of 500 is 60% full. The blank line right after C: shows that the removable
        // E: is not listed.
        Assert.Contains("  C: 500 GB  -  %60 dolu  (200 GB bos)  [NTFS]\n\n", m.Rapor);
        Assert.Contains("sorun bulunamadi", m.Rapor);
    }

    [Fact]
    public void Nvme_UyariBayragiMedyaYedekOmurSaatKapanmaSicaklik()
    {
        string wmi = Disk(0, "A", 256, "N0") + Disk(1, "B", 256, "N1") + Disk(2, "C", 256, "N2");
        // Three drive texts are passed in order for disks 0 to 2. The second and third set only a
        // byte each, to reach the lower wear tiers asserted below.
        Makine m = new Makine(wmi, null, "0: 04 58 01 08 0a 50\n128: 90 65\n144: fa\n160: 02\n", "5: 32", "5: 14").Calistir();
        Assert.Contains("   X  Disk 1: NVMe KRITIK UYARI bayragi acik (0x04)", m.Rapor);
        Assert.Contains("   X  Disk 1: 2 medya/veri butunlugu hatasi", m.Rapor);
        Assert.Contains("   X  Disk 1: Yedek hucre alani esigin altina inmis", m.Rapor);
        Assert.Contains("   X  Disk 1: SSD omrunun %80'i tuketilmis - degisim sart\n", m.Rapor);
        Assert.Contains("   !  Disk 1 sicak calisiyor (71 C)\n", m.Rapor);
        Assert.Contains("   i  Disk 1 3,0 yil boyunca acik kalmis", m.Rapor);
        Assert.Contains("   i  Disk 1: 250 guvensiz kapanma", m.Rapor);
        Assert.Contains("   !  Disk 2: SSD omrunun %50'i tuketilmis\n", m.Rapor);
        Assert.Contains("   !  Disk 3: SSD omrunun %20'i tuketilmis\n", m.Rapor);
    }

    [Fact]
    public void Ata_OznitelikKurallari_ArizaTahmini_SmartYok_DoluBolum_AzToplam()
    {
        // Disk 1 combines a SMART failure prediction with raw counts 60, 3, 2, 1 and 250 and a
        // temperature of 61.
        string wmi = Disk(0, "WDC WD5000LPCX", 40, "H0") + Ata("H0", true, 5, 100, 60, 9, 50, 36000, 0xBB, 100, 3, 0xC5, 100, 2, 0xC6, 100, 1, 0xC7, 200, 250, 0xC2, 61, 61)
            + Disk(1, "HGST HTS541010", 40, "H1") + Ata("H1", false, 5, 100, 4, 9, 70, 21000)
            + Disk(2, "Crucial SSD MX500", 40, "S2") + Ata("S2", false, 9, 100, 21000, 0xAD, 25, 0)
            + Disk(3, "KINGSTON SSD A400", 40, "S3") + Ata("S3", false, 0xB1, 50, 0)
            + Disk(4, "USB Disk", 40, @"USBSTOR\DISK") + Bolum("C:", 3, 100, 5);
        Makine m = new Makine(wmi).Calistir();
        Assert.Contains("   X  DISK 1 SMART ARIZA UYARISI VERIYOR", m.Rapor);
        Assert.Contains("   X  Disk 1: 60 ayrilmis bozuk sektor - disk cokuyor\n", m.Rapor);
        Assert.Contains("   X  Disk 1: 3 duzeltilemeyen okuma hatasi (187)\n", m.Rapor);
        Assert.Contains("   X  Disk 1: 2 bekleyen bozuk sektor", m.Rapor);
        Assert.Contains("   X  Disk 1: 1 duzeltilemeyen sektor\n", m.Rapor);
        Assert.Contains("   !  Disk 1 (HDD): 36000 saat calismis - omru dolmus\n", m.Rapor);
        Assert.Contains("   !  Disk 1: 250 CRC hatasi", m.Rapor);
        Assert.Contains("   !  Disk 1 sicakligi yuksek (61 C)\n", m.Rapor);
        Assert.Contains("   X  Disk 2: 4 ayrilmis bozuk sektor\n", m.Rapor);
        Assert.Contains("   !  Disk 2 (HDD): 21000 saat calismis - yasli\n", m.Rapor);
        Assert.Contains("   !  Disk 3 (SSD): 21000 saat calismis\n", m.Rapor);
        Assert.Contains("     SSD yipranma (173)    : %75 tuketilmis\n", m.Rapor);
        Assert.Contains("   X  Disk 3: SSD omrunun %75'i tuketilmis\n", m.Rapor);
        Assert.Contains("   !  Disk 4: SSD omrunun %50'i tuketilmis\n", m.Rapor);
        Assert.Contains("  Disk 5: USB Disk   40 GB\n     Arayuz      : SCSI   Bolum: 2\n     [!] SMART okunamadi", m.Rapor);
        Assert.Contains("   !  Disk C: %95 dolu", m.Rapor);
        // Five 40 GB disks make 200 GB, below what the Unity purpose wants.
        Assert.Contains("   >  Toplam disk 200 GB - Unity 6", m.Rapor);
        Assert.Contains("   + 512 GB - 1 TB NVMe SSD             ~1.800 - 4.000 TL\n", m.Rapor);
    }
}

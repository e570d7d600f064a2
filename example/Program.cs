/*
 * Lists a drive's parameter tree through PhloemWrapper, calling each level's browse method before
 * reading that level's count or items.
 */
using System;
using PhloemCommWrapper;

// Browses the channels, opens the first, lists every drive's parameters and writes one value back.
using (PhloemWrapper phloem = new PhloemWrapper())
{
    phloem.BrowseChannels();
    if (phloem.GetNumberOfChannels() < 1)
    {
        Console.WriteLine("No channels: set PHLOEM_STUB_CONFIG to a drive file.");
        return;
    }
    Console.WriteLine($"Channel 0: {phloem.Channel_GetName(0)} ({phloem.Channel_GetPortTypeName(0)} {phloem.Channel_GetPortAddress(0)})");
    // From here on, the drive, group and parameter arguments are loop positions from 0 to count
    // minus 1. They are not the index values that Group_GetIndex and Param_GetIndex print.
    phloem.InitCommunication(0);
    phloem.Channel_BrowseDrives(0);
    for (int drive = 0; drive < phloem.Channel_GetNumberOfDrives(0); drive++)
    {
        Console.WriteLine($"Drive {drive}: {phloem.Drive_GetName(0, drive)}");
        phloem.Drive_BrowseGroups(0, drive);
        for (int group = 0; group < phloem.Drive_GetNumberOfGroups(0, drive); group++)
        {
            Console.WriteLine($"  Group {phloem.Group_GetIndex(0, drive, group)}: {phloem.Group_GetName(0, drive, group)}");
            phloem.Group_BrowseParameters(0, drive, group);
            for (int param = 0; param < phloem.Group_GetNumberOfParams(0, drive, group); param++)
            {
                // Only a result of 0 prints the value. Any other result prints "(refused)".
                int result = phloem.Param_ReadValue(0, drive, group, param);
                string value = result == 0 ? phloem.Param_GetValue(0, drive, group, param).ToString() : "(refused)";
                Console.WriteLine($"    {phloem.Param_GetIndex(0, drive, group, param)} {phloem.Param_GetName(0, drive, group, param)}: {value} {phloem.Param_GetUnitName(0, drive, group, param)}");
            }
        }
    }
    // The write below targets drive 0, group position 1 and parameter 0, which is why this checks
    // for at least one drive and two groups.
    if (phloem.Channel_GetNumberOfDrives(0) > 0 && phloem.Drive_GetNumberOfGroups(0, 0) > 1)
    {
        int written = phloem.Param_WriteValue(0, 0, 1, 0, 4000);
        // Reading back after the write means the printed value is the one the drive returns, not
        // the 4000 that was sent.
        phloem.Param_ReadValue(0, 0, 1, 0);
        Console.WriteLine($"Wrote 4000 to {phloem.Param_GetName(0, 0, 1, 0)} (result {written}), read back {phloem.Param_GetValue(0, 0, 1, 0)}");
    }
}

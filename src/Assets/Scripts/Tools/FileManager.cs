/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath, catching I/O
 * exceptions and logging them instead of letting them propagate. WriteFile reports success as a
 * bool. ReadFile returns an empty string both for a missing file and for a failed read. DeleteFile
 * does nothing when the file is missing.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create truncates an existing file, so each write replaces the whole content
            // rather than appending to it.
            using (FileStream fileStream = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    streamWriter.Write(Text);
                    streamWriter.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
        return true;
    }

    public static string ReadFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "//" + FileName;
        // A missing file gives the same empty result as an empty file.
        if (!File.Exists(FilePath))
        {
            return string.Empty;
        }
        string m_Result = string.Empty;
        try
        {

            using (FileStream m_FileStream = File.Open(FilePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader m_StreamReader = new StreamReader(m_FileStream, System.Text.Encoding.UTF8))
                {
                    m_Result = m_StreamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
        return m_Result;
    }

    public static void DeleteFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "/" + FileName;
        if (!File.Exists(FilePath))
        {
            return;
        }
        try
        {
            File.Delete(FilePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

}

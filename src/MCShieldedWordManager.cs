/*
 * Masks blocked words in text with asterisks. A singleton holds a dictionary of blocked words and
 * their lengths, filled by LoadShieldedWord. CheckShieldedWord finds which loaded words occur in a
 * string. It splits them into words not contained in any other match and words that are, then
 * replaces the first group before the second. Both working dictionaries are instance fields that
 * each check clears and refills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 屏蔽字管理类
/// </summary>
public class MCShieldedWordManager
{
    private MCShieldedWordManager()
    {
        m_ShieldedWordDictionary = new Dictionary<string, int>();
        m_CurShieldedWordDic = new Dictionary<string, int>();
        m_DuplicateShieldedWordDic = new Dictionary<string, int>();

        // The mask is indexed by word length. Index 0 stays null, and lengths from 3 upward share
        // the last entry.
        m_strShieldWordArray = new string[nMax];
        m_strShieldWordArray[1] = "*";
        m_strShieldWordArray[2] = "**";
        m_strShieldWordArray[3] = "***";
    }

    static MCShieldedWordManager Instance = new MCShieldedWordManager();

    public static MCShieldedWordManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new MCShieldedWordManager();
        }
        return Instance;
    }

    string m_sFilePath;
    Dictionary<string, int> m_ShieldedWordDictionary;

    string[] m_strShieldWordArray;
    const int nMax = 4;

    Dictionary<string, int> m_CurShieldedWordDic;
    Dictionary<string, int> m_DuplicateShieldedWordDic;

    public void LoadShieldedWord(string[] totalWord)
    {
        if (totalWord == null)
        {
            return;
        }

        // In Japanese mode a single-space entry is a separator and is skipped. Any other entry,
        // including an empty string, is stored.
        for (int i = 0; i < totalWord.Length; ++i) {
            //特殊联网，日本 " " 为分隔符屏蔽词输入
            if (LuaFramework.AppConst.Language == (int)LanguageType.Ja && totalWord[i] == " ")
            {
                continue;
            }

            string name = totalWord[i];
            int length = name.Length;

            // Only the first occurrence of a word is kept. Its character count picks the mask
            // later.
            if (m_ShieldedWordDictionary.ContainsKey(name) == false)
            {
                m_ShieldedWordDictionary.Add(name, length);
            }
        }
    }

    /// <summary>
    /// 是否已加载
    /// </summary>
    /// <returns></returns>
    public bool HasLoad()
    {
        // This becomes true as soon as any word has been loaded, even an empty one.
        return m_ShieldedWordDictionary.Count != 0;
    }

    /// <summary>
    /// 检测屏蔽字
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string CheckShieldedWord(string str)
    {
        string strShiledWord = string.Empty;
        if (str.Equals(string.Empty))
        {
            return str;
        }

        // This reuses the shared field, so each call discards the matches from the previous check.
        m_CurShieldedWordDic.Clear();

        foreach (KeyValuePair<string, int> dicWord in m_ShieldedWordDictionary)
        {
            //查出句子中含有的字典屏蔽词
            if (str.Contains(dicWord.Key) && !string.Equals(string.Empty, dicWord.Key)
                && !m_CurShieldedWordDic.ContainsKey(dicWord.Key))
            {
                m_CurShieldedWordDic.Add(dicWord.Key, dicWord.Value);
            }
        }
        
        //移除重复被包含的词
        //比如句子含有：学习机 和 学习。m_CurShieldedWordDic中将有“学习机”和“学习”
        //把“学习”去掉只剩“学习机”，“学习”随后再替换
        RemoveDuplicateWords();

        // Longer words are masked first, so their text is gone before any contained word is
        // replaced. For example, "abcd ab" with "abc" and "ab" becomes "***d ab", then "***d **".
        foreach (KeyValuePair<string, int> curWord in m_CurShieldedWordDic)
        {
            strShiledWord = GetShieldedWord(curWord.Value);
            str = str.Replace(curWord.Key, strShiledWord);

        }

        foreach (KeyValuePair<string, int> dupWord in m_DuplicateShieldedWordDic)
        {
            strShiledWord = GetShieldedWord(dupWord.Value);
            str = str.Replace(dupWord.Key, strShiledWord);
        }

        return str;
    }



    /// <summary>
    /// 去掉重复词
    /// </summary>
    void RemoveDuplicateWords()
    {

        m_DuplicateShieldedWordDic.Clear();

        foreach (KeyValuePair<string, int> curWord in m_CurShieldedWordDic)
        {
            foreach (KeyValuePair<string, int> CompareWord in m_CurShieldedWordDic)
            {
                // A word is marked duplicate when another distinct match contains it.
                if (!curWord.Key.Equals(CompareWord.Key)
                    && curWord.Key.Contains(CompareWord.Key)
                    && !m_DuplicateShieldedWordDic.ContainsKey(CompareWord.Key))
                {
                    m_DuplicateShieldedWordDic.Add(CompareWord.Key, CompareWord.Value);
                }
            }
        }

        // Removal happens in a separate loop because a dictionary cannot be changed while it is
        // being enumerated.
        foreach (KeyValuePair<string, int> dupWord in m_DuplicateShieldedWordDic)
        {
            m_CurShieldedWordDic.Remove(dupWord.Key);
        }
    }


    /// <summary>
    /// 获得屏蔽字
    /// </summary>
    /// <param name="nLength"></param>
    /// <returns></returns>
    string GetShieldedWord(int nLength)
    {
        string strShiledWord = string.Empty;
        // For example, a word of length 5 maps to index 3 and becomes "***".
        if (nLength >= nMax)
        {
            strShiledWord = m_strShieldWordArray[nMax - 1];
        }
        else
        {
            strShiledWord = m_strShieldWordArray[nLength];
        }
        return strShiledWord;
    }

}

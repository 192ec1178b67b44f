/*
 * Reads CSV text from TextAsset resources and splits it into rows and fields. GetRowData and
 * SplitCsvGrid each reload and trim the resource through GetCSV, split it on '\n', and pass each
 * line to SplitCsvLine, which keeps commas inside quotes within one field. GetLength counts rows
 * from the raw text, and the DebugOutputGrid overloads turn grids back into '|'-separated text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader {
    private const char SEPARATOR = ',';

    public CSVReader() { }    

    public static string DebugOutputGrid(string[,] grid) {
        string textOutput = string.Empty;
        // The first dimension is the column (x) and the second is the row (y); every cell,
        // including the last one in a row, is followed by "|".
        for (int y = 0; y < grid.GetLength(1); y++) {
            for (int x = 0; x < grid.GetLength(0); x++) {
                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }
        return textOutput;
    }

    // Outputs the content of a 2D array, useful for checking the importer
    public static string DebugOutputGrid(string[][] grid) {
        string textOutput = string.Empty;
        for (int y = 0; y < grid.Length; y++) {
            for (int x = 0; x < grid[y].Length; x++) {
                textOutput += grid[y][x];
                textOutput += "|";
            }
            textOutput += "\n";
        }
        return textOutput;
    }

    static string GetCSV(string csvText) {
        // Trim removes surrounding whitespace, so a trailing newline does not produce an empty
        // last row.
        string text = ((TextAsset)Resources.Load(csvText, typeof(TextAsset))).text.Trim();
        return text;
    }

    public static int GetLength(string csvText) {
        string text = GetCSV(csvText);

        // Counts lines from one. The count stops at the first line after the first whose first
        // character is ',', and that line is included: "a\nb\n,x" returns 3. Text with no such
        // line returns its total line count.
        int count = 1;
        bool bFind = false;
        foreach (char c in text) {
            if (c == '\n') {
                count++;
                bFind = true;
            } else {
                if (bFind) {
                    if (c == ',') {
                        return count;
                    } else {
                        bFind = false;
                    }
                }
            }
        }

        return count;
    }

    

    public static string[] GetRowData(string csvText, int row) {
        csvText = GetCSV(csvText);                
        // row is zero-based. Each call reloads and re-splits the whole resource, and a row out of
        // range throws IndexOutOfRangeException.
        string[] lines = csvText.Split("\n"[0]);
        return SplitCsvLine(lines[row]);
    }

    // Splits a CSV file into a 2D string array
    public static string[][] SplitCsvGrid(string csvText) {
        csvText = GetCSV(csvText);
        // Lines keep any '\r' from CRLF endings, which only SplitCsvLine's last field strips, and
        // rows may have different field counts.
        string[] lines = csvText.Split("\n"[0]);

        int height = lines.Length;
        string[][] outputGrid = new string[height][];

        for (int y = 0; y < height; y++) {            
            string[] row_data = SplitCsvLine(lines[y]);
            outputGrid[y] = row_data;            
        }
        return outputGrid;
    }    

    //http://wiki.unity3d.com/index.php?title=CSVReader
    // splits a CSV row 
    public static string[] SplitCsvLine(string line) {
        bool bfind = false;
        List<string> wordList = new List<string>();
        int fromIndex = 0;
        for (int i = 0; i < line.Length; i++) {
            if (line[i] == '"')
            {
                // Every quote toggles the in-quotes state, so commas between quotes do not split a
                // field, and doubled quotes are kept as written.
                bfind = !bfind;
            }
            else if (!bfind && line[i] == ',') {
                if ( i > 0 && line[i - 1] == '"') // @(,) 로 처리한 기존 CSV data를 Excel(0,)을 사용해 포멧 하지 않고 수정하는 경우 대비
                {                    
                    // A field that ends in a quote is assumed to start with one too, and both are
                    // cut. For a line made of a quote, a,b, a quote and then ,c, the comma at
                    // index 5 gives Substring(1, 3), which is a,b.
                    wordList.Add(line.Substring(fromIndex + 1, i - fromIndex - 2).Replace("\\n", "\n"));
                    fromIndex = i + 1;
                }
                else
                {                    
                    // The two-character sequence backslash-n in a field becomes a real newline,
                    // and two adjacent commas give an empty field.
                    wordList.Add(line.Substring(fromIndex, i - fromIndex).Replace("\\n", "\n"));
                    fromIndex = i + 1;
                }
            }
        }
        // When the line ends in a comma, fromIndex equals the length and no trailing empty field
        // is added, so "a," yields one field; an empty line yields an empty array.
        if (fromIndex < line.Length) {
            // The last field drops the line's final character only when it is the '\r' of a CRLF
            // line; the quoted form also loses its closing quote.
            int end = line[line.Length - 1] == '\r' ? line.Length - 1 : line.Length;
            if (line[fromIndex] == '"') {
                wordList.Add(line.Substring(fromIndex + 1, end - 2 - fromIndex).Replace("\\n", "\n"));
            }else
                wordList.Add(line.Substring(fromIndex, end - fromIndex ).Replace("\\n", "\n"));
        }
        return wordList.ToArray();//* converts the List<string>() to string[]
    }    
}

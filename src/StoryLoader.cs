/*
 * Loads the "story" text resource and splits it on ';' into entries, each of which is split on
 * '+'. The second part of an entry holds lines whose fields are separated by '_'. decode turns
 * those lines into colored rich text, or in time mode builds one timestamp per line whose minute
 * drifts forward at random within a per-index range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryLoader {

  private string[] story;
  private List<int[]> scene = new List<int[]>();
  private string[] time = new string[] {
    "11/05 09:", "11/09 18:", "12/17 01:", "04/01 12:", "02/14 00:"
  };
  /// <summary>
  /// For each of the five time prefixes, matched by index, x is the starting minute and y is the
  /// cap.
  /// </summary>
  private Vector2[] timeRange = new Vector2[] {
    new Vector2(31, 34), new Vector2(45, 54), new Vector2(13, 25), new Vector2(4, 11), new Vector2(5, 23)
  };

  public StoryLoader() {
    story = ((TextAsset)Resources.Load("story")).text.Split(';');
  }

  public string decode(string n, bool getTime = false, int index = 0) {
    string re = string.Empty;
    string[] temp = n.Split('\n');
    int min = 0;
    if (index < time.Length) min = (int)timeRange[index].x;
    foreach (string s in temp) {
      // Lines shorter than three characters are logged and skipped, so they add no text and no
      // timestamp.
      if (s.Length < 3) {
        Debug.Log(s);
        continue;
      }
      string[] s2 = s.Split('_');
      if (!getTime) {
        s2[0] = s2[0].Replace("推", "推 ").Replace("噓", "<color=#FF6666FF>噓</color> ").Replace("→", "<color=#FF6666FF>→</color> ");
        s2[1] = "<color=#FFFF66FF>" + s2[1] + "</color>";
        s2[2] = "<color=#998500FF>:\n" + s2[2] + "</color>\n";
        re += string.Concat(s2);
      } else {
        if (index < time.Length) {
          // For an index of five or more, time mode returns an empty string.
          re += time[index] + min.ToString("00") + "\n\n";
          // Arrow lines never advance the minute. Otherwise the chance is (y - min) / 2 / (y - x);
          // for index 0 at minute 31 that is (34 - 31) / 2 / 3 = 0.5, and it falls to 0 at minute
          // 34, so the minute never passes y.
          if (s2[0] != "→" && UnityEngine.Random.value < (timeRange[index].y - min) / 2 / (timeRange[index].y - timeRange[index].x))
            min++;
        }
      }
    }
    return re;
  }

  public string[] getStory(int index) {
    string[] ss = story[index].Split('+');
    // Only the second '+' part is decoded; every other part is returned unchanged.
    ss[1] = decode(ss[1]);
    return ss;
  }

  public string getTime(int index) {
    string[] ss = story[index].Split('+');
    ss[1] = decode(ss[1], true, index);
    return ss[1];
  }
}

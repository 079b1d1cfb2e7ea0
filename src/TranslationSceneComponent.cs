/*
 * Translation builds translationContent from content by passing each character that follows a
 * space through DataFrameComponent.String_FirstCharToUpper, then removing every space. For "open
 * the valve", the spaces at 4 and 8 give word starts 5 and 9, so "t" and "v" go through the helper
 * before "open", "the" and "valve" are joined. The first character is copied as is.
 */
using System.Collections.Generic;
using VallezaFramework;

public class TranslationSceneComponent : SceneComponent
{
    public string content;
    public string translationContent;
   public void Translation()
   {
       List<int> wordStarts = new List<int>();
      for (int i = 0; i < content.Length; i++)
      {
          if (content[i] == ' ')
          {
              // A trailing space adds an index equal to Length, which the second loop never
              // reaches. With two spaces in a row, the second space is itself a word start and is
              // later removed.
              wordStarts.Add(i+1);
          }
      }

      translationContent = "";
      for (int i = 0; i < content.Length; i++)
      {
          if (wordStarts.Contains(i))
          {
              translationContent += DataFrameComponent.String_FirstCharToUpper(content[i].ToString());
          }
          else
          {
              translationContent += content[i].ToString();
          }
      }

      translationContent = translationContent.Replace(" ", "");
   }

   public override void StartComponent()
   {
      
   }

   public override void EndComponent()
   {
      
   }
}

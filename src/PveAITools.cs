/*
 * Static helpers that read a board held as a list of GemSimpleData entries, each carrying col,
 * row, type, ID and state, on a PVEGrid.COUNT by PVEGrid.COUNT grid. Position lookups are linear
 * scans of that list, and an ID of -1 marks an empty or missing cell. GetMapGem steps one cell in
 * a direction and returns the neighbour's index only if that gem is enabled; GetMapGemList chains
 * those steps, and IsNeighborGemTypeSame pairs opposite neighbours. The methods from
 * GetOrderGemList onward (DebugBorder excepted) read the live board from Main.scene.fightPVE.gem
 * instead of taking a list.
 */
using System.Collections.Generic;
using UnityEngine;
public static class PVEAiTools
{
   public static bool IsNeighborGemTypeSame(List<PVEDef.GemSimpleData> gemList ,PVEDef.GemSimpleData gem)
   {
      // True when both horizontal neighbours, or both vertical neighbours, exist, are enabled, are
      // colour gems and match under the diamond wildcard; the type of gem itself is never checked.
      int index = GetMapGem(gemList,gem,PVEMoveGemAi.MoveDirection.LEFT);
      if(index != -1)
      {
         int oppositeIndex = GetMapGem(gemList,gem,PVEMoveGemAi.MoveDirection.RIGHT);
         if(oppositeIndex != -1)
         {
            List<PVEDef.GemSimpleData> pairList = new  List<PVEDef.GemSimpleData>();
            pairList.Add(gemList[index]);
            pairList.Add(gemList[oppositeIndex]);

            if(PVEAiTools.IsGemTypeSame(pairList) && PVEAiTools.IsAllColorGem(pairList))
            {
               return true;      
            }
         }
      }

      
      index = GetMapGem(gemList,gem,PVEMoveGemAi.MoveDirection.UP);
      if(index != -1)
      {
         int oppositeIndex = GetMapGem(gemList,gem,PVEMoveGemAi.MoveDirection.DOWN);
         if(oppositeIndex != -1)
         {
            List<PVEDef.GemSimpleData> pairList = new  List<PVEDef.GemSimpleData>();
            pairList.Add(gemList[index]);
            pairList.Add(gemList[oppositeIndex]);

            if(PVEAiTools.IsGemTypeSame(pairList) && PVEAiTools.IsAllColorGem(pairList))
            {
               return true;      
            }
         }
      }
      return false;
   }
    
   /// <summary>
   /// DIAMOND counts as a colour here, so a pair of diamonds or a diamond and a colour both pass
   /// IsAllColorGem.
   /// </summary>
   public static bool IsGemColor(int gemType)
   {
      if(gemType == (int)DWGemColor.GemType.RED || 
         gemType == (int)DWGemColor.GemType.WHITE  ||
         gemType == (int)DWGemColor.GemType.YELLOW ||
         gemType == (int)DWGemColor.GemType.GREEN  ||
         gemType == (int)DWGemColor.GemType.BLUE   ||
         gemType == (int)DWGemColor.GemType.DIAMOND   )
      {
         return true;
      }
      return false;   
   }
   public static bool IsGemTypeSame(List<PVEDef.GemSimpleData> gemList)
   {
      if(gemList.Count == 0)
      {
         return false;
      }
      // DIAMOND acts as a wildcard: the reference type is the first non-diamond entry, and every
      // other entry must equal it or be a diamond. For example [DIAMOND, RED, DIAMOND] gives RED
      // and returns true, while [RED, BLUE] returns false.
      int gemType = gemList[0].type;

      for(int i = 0; i < gemList.Count; i++)
      {
         if(gemList[i].type != (int)DWGemColor.GemType.DIAMOND)
         {
            gemType = gemList[i].type;
            break;
         }      
      }
      // Reached with DIAMOND only when every entry is a diamond, which matches anything.
      if(gemType == (int)DWGemColor.GemType.DIAMOND)
      {
         return true;
      }

      for(int i = 0; i < gemList.Count; i++)
      {
         if(gemList[i].type != gemType)
         {
            if(gemList[i].type != (int)DWGemColor.GemType.DIAMOND)
            {
               return false;
            }
         }       
      }
      return true;
   }

   public static bool IsContainGem(List<PVEDef.GemSimpleData> gemList,int gemType)
   {
      for(int i = 0; i < gemList.Count; i++)
      { 
         if(gemList[i].type == gemType)
         {
            return true;
         }
      }
      return false;
   }

   public static bool IsAllColorGem(List<PVEDef.GemSimpleData> gemList)
   {
      for(int i =0; i < gemList.Count; i++)
      {
         if(IsGemColor(gemList[i].type) == false)
         {
            return false;   
         }      

      }
      return true;
   }

   public static bool IsGemEnable(PVEDef.GemSimpleData gemData)
   {
      // Only gems with a real ID and NORMAL state can be used as neighbours by GetMapGem.
      if(gemData.ID == -1 || gemData.state != GEM_STATE.NORMAL)
      {
         return false;     
      }
      return true;      
   }

   /// <summary>
   /// Each step starts from the last gem found, so the result is a run of consecutive enabled gems
   /// in dir. A failed step leaves lastGem unchanged, so later steps retry the same cell and fail
   /// too; the list stops at the first gap and may hold fewer than getCount entries.
   /// </summary>
   public static List<PVEDef.GemSimpleData> GetMapGemList(List<PVEDef.GemSimpleData> gemList,PVEDef.GemSimpleData gem , PVEMoveGemAi.MoveDirection dir,int getCount = 2)
   {
      List<PVEDef.GemSimpleData> mapGemList = new List<PVEDef.GemSimpleData>();
      PVEDef.GemSimpleData lastGem = gem;


      for(int i = 0; i < getCount; i++)
      {
         int index = GetMapGem(gemList,lastGem,dir);
         if(index != -1)
         {
            mapGemList.Add(gemList[index]);
            lastGem = gemList[index];      
         }

      }
      return mapGemList;

   }

   public static int GetMapGem(List<PVEDef.GemSimpleData> gemList, PVEDef.GemSimpleData gem , PVEMoveGemAi.MoveDirection dir)
   {
      // col maps to x and row to y, so UP means row + 1 and DOWN row - 1.
      Vector2 mapPoint = new Vector2(gem.col,gem.row);
      switch(dir)
      {
         case PVEMoveGemAi.MoveDirection.UP: 
            mapPoint = new Vector2(mapPoint.x,mapPoint.y + 1); break;      
         case PVEMoveGemAi.MoveDirection.DOWN: 
            mapPoint = new Vector2(mapPoint.x,mapPoint.y - 1); break;      
         case PVEMoveGemAi.MoveDirection.LEFT: 
            mapPoint = new Vector2(mapPoint.x - 1,mapPoint.y); break;      
         case PVEMoveGemAi.MoveDirection.RIGHT: 
            mapPoint = new Vector2(mapPoint.x + 1,mapPoint.y); break;      
         // (-1, -1) lies off the board, so NONE always yields -1 from GetGemIndexByPos.
         case PVEMoveGemAi.MoveDirection.NONE: 
            mapPoint = Vector2.one * -1;
            break; 
      }
      
      // The coordinates are whole numbers, so the int casts are exact.
      int gemIndex = GetGemIndexByPos(gemList,(int)mapPoint.x,(int)mapPoint.y);
      if(gemIndex != -1)
      {
         if(IsGemEnable(gemList[gemIndex]))
         {
            return gemIndex;         
         }
      }
      return -1;
   }
   /// <summary>
   /// Returns the index of the first entry at (col, row) whose ID is not -1, or -1 when the
   /// position is off the board or has no such entry.
   /// </summary>
   public static int GetGemIndexByPos(List<PVEDef.GemSimpleData> gemList,int col, int row)
   {
      int gemIndex = -1;
      if(col < 0 || col >= PVEGrid.COUNT)
      {
         return gemIndex;
      }
      
      if(row < 0 || row >= PVEGrid.COUNT)
      {
         return gemIndex;
      }

      int idx = 0;int gemLen = gemList.Count ;
      for (; idx < gemLen; ++idx)
      {
         var gemItem = gemList[idx];
         if(gemItem.col.Equals(col))
         {
            if(gemList[idx].row.Equals(row))
            {
               if(gemList[idx].ID != -1)
               {
                  gemIndex = idx;
                  break;
               }
            }

         }
      }
      return gemIndex;
   }
   
   /// <summary>
   /// Unlike GetGemIndexByPos, this does not skip ID -1 entries and does not stop early, so the
   /// last entry at the position wins. When the position is off the board or has no entry, it
   /// returns a fresh object with ID -1.
   /// </summary>
   public static PVEDef.GemSimpleData GetGemByPos(List<PVEDef.GemSimpleData> gemList,int col ,int row)
   {
      PVEDef.GemSimpleData findGem = new PVEDef.GemSimpleData();
      findGem.ID = -1;
      if(col < 0 || col >= PVEGrid.COUNT)
      {
         return findGem;
      }
      
      if(row < 0 || row >= PVEGrid.COUNT)
      {
         return findGem;
      }

      int idx = 0;int gemLen = gemList.Count ;
      for (; idx < gemLen; ++idx)
      {
         var gemItem = gemList[idx];
         if(gemItem.col.Equals(col))
         {
            if(gemItem.row.Equals(row))
            {
               findGem = gemList[idx];
            }
         }
      }
      return findGem;
   }
   
   /// <summary>
   /// Builds the board in row-major order, row 0 first with col ascending inside each row, leaving
   /// out positions whose gem has ID -1.
   /// </summary>
   public static List<PVEDef.GemSimpleData> GetOrderGemList()
   {
      List<PVEDef.GemSimpleData> gemDataList = Main.scene.fightPVE.gem.GetGemSimpleDataList();
      List<PVEDef.GemSimpleData> orderGemList = new List<PVEDef.GemSimpleData>();
      for(int row = 0 ; row < PVEGrid.COUNT; row++)
      {
         for(int col = 0; col < PVEGrid.COUNT; col++)
         {
            var gem = PVEAiTools.GetGemByPos(gemDataList,col,row);
            if(gem.ID != -1)
            {
               orderGemList.Add(gem);    
            }
         }
      }
      return orderGemList;
   }

   public static void DebugBorder(List<PVEDef.GemSimpleData> dataList)
   {
      Debug.Log("=============================================");
      PVEDef.GemSimpleData gemData = new PVEDef.GemSimpleData();
      string rowText = string.Empty;
      // Prints rows 7 down to 0 so that the row with the highest number appears first; cells with
      // ID -1 show as "*".
      for(int row = 7; row >= 0; row--)
      {
         for(int col = 0; col < PVEGrid.COUNT; col++)
         {
            gemData = PVEAiTools.GetGemByPos(dataList,col,row);

            if(gemData.ID == -1)
            {
               rowText += "*   ";   
               continue;
            }
            rowText += gemData.type.ToString() + "   ";   

         }
         if(rowText != string.Empty)
         {
            Debug.Log(rowText);
            rowText = string.Empty;
         }
      }
      Debug.Log("=============================================");
   }
   
   /// <summary>
   /// Exact type match only; a diamond is not treated as a wildcard here, and the result keeps the
   /// board list's order.
   /// </summary>
   public static List<PVEDef.GemSimpleData> GetGemSimpleDataListByType(int type)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();
      for(int i = 0 , len = allGemList.Count; i < len ; ++i)
      {
         var item = allGemList[i];
         if(item.type.Equals(type))
         {
            gemSimpleDataList.Add(allGemList[i]);
         }

      }
      return gemSimpleDataList;
   }


   public static List<PVEDef.GemSimpleData> GetGemSimpleDataListByTypeList(List<int> _typeList)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();

      // A null type list yields an empty result instead of throwing.
      if(_typeList != null)
      {
         for(int i=0;i<allGemList.Count;i++)
         {
            for(int j=0;j<_typeList.Count;j++)
            {
               if(allGemList[i].type == _typeList[j])
               {
                  gemSimpleDataList.Add(allGemList[i]);
                  // The break adds each gem once, even when its type appears twice in _typeList.
                  break;
               }
            }
         }
      }

      return gemSimpleDataList;
   }   


   /// <summary>
   /// Collects the 3x3 block around (_col, _row), including any gem at the centre itself; near an
   /// edge the block is smaller. ID and state are not checked.
   /// </summary>
   public static List<PVEDef.GemSimpleData> GetGemSimpleDataListNear(int _col,int _row)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();

      for(int i=0;i<allGemList.Count;i++)
      {
         if(Mathf.Abs(allGemList[i].row - _row)<=1)
         {
            if(Mathf.Abs(allGemList[i].col - _col)<=1)
            {
               gemSimpleDataList.Add(allGemList[i]);
            }
         }
      }

      return gemSimpleDataList;
   }    

   public static List<PVEDef.GemSimpleData> GetGemSimpleDataListByRow(int _row)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();

      for(int i=0;i<allGemList.Count;i++)
      {
         if(allGemList[i].row == _row)
         {
            gemSimpleDataList.Add(allGemList[i]);
         }
      }

      // Sorted by col ascending, so the row reads left to right in the same order GetMapGem uses
      // for RIGHT.
      gemSimpleDataList.Sort((_gem0,_gem1)=>
      {
         return _gem0.col.CompareTo(_gem1.col);
      });

      return gemSimpleDataList;
   }  

   public static List<PVEDef.GemSimpleData> GetGemSimpleDataListByCol(int _col)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();

      for(int i=0;i<allGemList.Count;i++)
      {
         if(allGemList[i].col == _col)
         {
            gemSimpleDataList.Add(allGemList[i]);
         }
      }

      // Sorted by row ascending, so the first entry is the lowest row, the one reached by stepping
      // DOWN.
      gemSimpleDataList.Sort((_gem0,_gem1)=>
      {
         return _gem0.row.CompareTo(_gem1.row);
      });

      return gemSimpleDataList;
   }  

   public static PVEDef.GemSimpleData GetRandomGemByType(int _type)
   {
      List<PVEDef.GemSimpleData> gemSimpleDataList = new List<PVEDef.GemSimpleData>();
      var allGemList = Main.scene.fightPVE.gem.GetGemSimpleDataList();

      for(int i=0;i<allGemList.Count;i++)
      {
         if(allGemList[i].type == _type)
         {
            gemSimpleDataList.Add(allGemList[i]);
         }
      }

      if(gemSimpleDataList.Count>0)
      {
         // The int overload of Random.Range excludes its upper bound, so every index from 0 to
         // Count - 1 is possible with equal chance.
         return gemSimpleDataList[Random.Range(0,gemSimpleDataList.Count)];
      }

      // With no gem of that type, the caller gets a newly constructed object instead of null, and
      // this method does not set its ID to -1.
      return new PVEDef.GemSimpleData();
   }
}

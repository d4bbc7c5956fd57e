/*
 * Converts editor-made mission maps to and from a binary file, turns them into runtime city maps,
 * applies and validates city edits, and supplies battle math: critical hits, troop-kind damage
 * modifiers, skill bonuses, equipment totals, curve tangents and end-of-battle ranks. Map data
 * goes from RMissionMapToStream to a file under the project's data folder and comes back through
 * FileToRMissionMap and StreamToRMissionMap, after which ConvertMissionMap packs it into an
 * RDBMap. SetCity applies a build set to a clone of the saved map, and CheckCityIsLegal returns 0
 * or a numbered error for a map. The remaining methods store nothing themselves; they read shared
 * globals such as Main.TableManager, Main.FightDataManager and MainCamera. GetBattleTotalRank
 * weights three ranks like those the time, troop and break rank methods return, and GetRankString
 * turns a rank into a letter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public static partial class GlobalFunction
{

    #region Serialize and Deserialize
    /// <summary>
    /// Writes each map in turn as ID, build count as a ushort, then for each build ID, LV, HP_Plus,
    /// X, Y, Dir and every TroopIDS entry, then 73 Road values. The troop count of a build is not
    /// written, so a reader must know it from the array size. The stream is left positioned at its
    /// end; ToArray ignores the position, but code that reads the returned stream directly must set
    /// Position to 0 first.
    /// </summary>
    static public MemoryStream RMissionMapToStream(RMissionMap[] missionMap)
    {
        MemoryStream newMS = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(newMS);
        for (int i = 0; i < missionMap.Length; i++)
        {
            bw.Write(missionMap[i].ID);
            // The cast keeps only the low 16 bits of the length, and StreamToRMissionMap uses this
            // value to size its Builds array.
            bw.Write((ushort)missionMap[i].Builds.Length);

            for (int j = 0; j < missionMap[i].Builds.Length; j++)
            {
                bw.Write(missionMap[i].Builds[j].ID);
                bw.Write(missionMap[i].Builds[j].LV);
                bw.Write(missionMap[i].Builds[j].HP_Plus);
                bw.Write(missionMap[i].Builds[j].X);
                bw.Write(missionMap[i].Builds[j].Y);
                bw.Write(missionMap[i].Builds[j].Dir);

                for (int k = 0; k < missionMap[i].Builds[j].TroopIDS.Length; k++)
                {
                    bw.Write(missionMap[i].Builds[j].TroopIDS[k]);
                }
            }
            // Exactly 73 Road values are written whatever Road's length is, so Road must hold at
            // least 73 entries.
            for (int j = 0; j < 73; j++)
            {
                bw.Write(missionMap[i].Road[j]);
            }
        }

        return newMS;
    }
    /// <summary>
    /// Reads one map from the stream's current position, in the field order RMissionMapToStream
    /// writes. Widths are fixed here: ID, LV, X, Y, Dir and troop IDs as single bytes, HP_Plus as a
    /// ushort. The writer's field types must match these widths, or every later read falls out of
    /// step. Running past the end of the data throws EndOfStreamException.
    /// </summary>
    static public RMissionMap StreamToRMissionMap(MemoryStream MS)
    {
        RMissionMap newRMissionMap = new RMissionMap();
        newRMissionMap.Init();
        BinaryReader br = new BinaryReader(MS);
        newRMissionMap.ID = br.ReadByte();
        newRMissionMap.BuildNumber = br.ReadUInt16();
        newRMissionMap.Builds = new RDBBuild[newRMissionMap.BuildNumber];
        for (int i = 0; i < newRMissionMap.Builds.Length; i++)
        {
            newRMissionMap.Builds[i] = new RDBBuild();
            newRMissionMap.Builds[i].ID = br.ReadByte();
            newRMissionMap.Builds[i].LV = br.ReadByte();
            newRMissionMap.Builds[i].HP_Plus = br.ReadUInt16();
            newRMissionMap.Builds[i].X = br.ReadByte();
            newRMissionMap.Builds[i].Y = br.ReadByte();
            newRMissionMap.Builds[i].Dir = br.ReadByte();
            // TroopIDS is not resized here; the loop fills as many entries as a new RDBBuild
            // already holds, and that must equal the count the writer emitted for each build.
            for (int j = 0; j < newRMissionMap.Builds[i].TroopIDS.Length; j++)
            {
                newRMissionMap.Builds[i].TroopIDS[j] = br.ReadByte();
            }
        }
        for (int j = 0; j < 73; j++)
        {
            // Road is indexed directly, so by this point it must already have room for 73 values.
            newRMissionMap.Road[j] = br.ReadByte();
        }
        return newRMissionMap;
    }
    /// <summary>
    /// Serializes the maps and writes the bytes to fileName inside Application.dataPath +
    /// "/ART/MissisonMap2/", creating that folder first when it is missing. File.WriteAllBytes
    /// overwrites an existing file. Any exception from the write is caught and logged as a locked
    /// file, so the caller gets no failure signal.
    /// </summary>
    static public void RMissionMapToFile(RMissionMap[] missionMap, string fileName)
    {
        MemoryStream newMS = RMissionMapToStream(missionMap);
        byte[] bb = newMS.ToArray();
        string SavePath = Application.dataPath + "/ART/MissisonMap2/";
        if (!Directory.Exists(SavePath))
        {
            Debug.Log(string.Format("Create Dir = {0}", SavePath));
            Directory.CreateDirectory(SavePath);
        }

        string FilePath = SavePath + fileName;
        try
        {
            File.WriteAllBytes(FilePath, bb);
        }
        catch
        {
            Debug.Log(string.Format("File is Locked  = {0}", FilePath));
        }
    }
    /// <summary>
    /// Loads fileName from the same folder RMissionMapToFile writes to and decodes it with
    /// StreamToRMissionMap, so a file holding several maps yields only the first one. File.OpenRead
    /// throws when the file is missing, and that exception is not caught here.
    /// </summary>
    static public RMissionMap FileToRMissionMap(string fileName)
    {
        string SavePath = Application.dataPath + "/ART/MissisonMap2/";
        byte[] bb;
        using (FileStream fileStream = File.OpenRead(SavePath + fileName))
        {
            bb = new byte[fileStream.Length];
            fileStream.Read(bb, 0, bb.Length);
        }
        MemoryStream newMS = new MemoryStream(bb);
        return StreamToRMissionMap(newMS);
    }
    #endregion

    #region Change Data
    /// <summary>
    /// 從編輯器上計算出的數值轉換成 RDBMap
    /// </summary>
    /// <param name="missionMap"> 編輯器上計算的 Data </param>
    /// <returns> RDBMap </returns>
    static public RDBMap ConvertMissionMap(RMissionMap missionMap)
    {
        RDBMap cnMap = new RDBMap();
        // Empty slots (ID 0) are dropped and the rest are packed from index 0 in their order:
        // builds with IDs 5, 0, 7 become BuildS[0] = 5 and BuildS[1] = 7. BuildS must have room
        // for every non-empty build, or the indexing throws.
        ushort buildIndex = 0;
        foreach (RDBBuild build in missionMap.Builds)
        {
            if (build.ID == 0)
                continue;
            cnMap.BuildS[buildIndex] = build.Clone();
            buildIndex++;
        }
        cnMap.RoadS = missionMap.Road.Clone();
        return cnMap;
    }
    /// <summary>
    /// Applies a build set to a clone of the saved city map in four steps: deletions, moves, the
    /// new road layout, then additions, each working on the map left by the step before. Any failed
    /// lookup or failed Map operation returns default(RDBMap) at once instead of a partly edited
    /// map. The result is returned, and this method never assigns it back to Main.SaveData.Map.
    /// </summary>
    static public RDBMap SetCity(RNet_BuildSet vBuildSet)
    {
        RDBMap Map = Main.SaveData.Map.Clone();

        int setNum;
        int buildIndex;
        int buildSerial;
        DataInfo vTableData;
        //刪除
        if (vBuildSet.DeleteNum != 0)
        {
            // DeleteNum, MoveNum and AddNum only decide whether a loop runs; each loop itself
            // covers the full length of its array.
            for (setNum = 0; setNum < vBuildSet.BuildDeleteS.Length; setNum++)
            {
                buildIndex = vBuildSet.BuildDeleteS[setNum].Build_Index;
                buildSerial = vBuildSet.BuildDeleteS[setNum].Serial;
                // The building is found again by its serial, so the Build_Index read above is
                // replaced and only Serial decides which building gets removed.
                buildIndex = Map.Find_BuildSFor(buildSerial);
                if (buildIndex == -1)
                    return default(RDBMap);
                // Deletion also fails when the building's ID has no table entry, which GetDataInfo
                // reports as an entry with ID 0.
                vTableData = Main.TableManager.GetDataInfo(Map.BuildS[buildIndex].ID);
                if (vTableData.ID == 0)
                    return default(RDBMap);
                if (!Map.RemoveBuild(buildIndex, buildSerial))
                    return default(RDBMap);
            }
        }
        // 移動
        if (vBuildSet.MoveNum != 0)
        {
            for (setNum = 0; setNum < vBuildSet.BuildMoveS.Length; setNum++)
            {
                // Moves also locate the building by serial; MoveBuild gets the new X, Y and Dir,
                // and a false return aborts the whole set.
                buildIndex = Map.Find_BuildSFor(vBuildSet.BuildMoveS[setNum].Serial);
                if (buildIndex == -1)
                    return default(RDBMap);
                if (!Map.MoveBuild(buildIndex, vBuildSet.BuildMoveS[setNum].Serial, vBuildSet.BuildMoveS[setNum].X, vBuildSet.BuildMoveS[setNum].Y, vBuildSet.BuildMoveS[setNum].Dir))
                    return default(RDBMap);
            }
        }
        //拆路
        if (!Map.SetRoad(vBuildSet.Road))
            return default(RDBMap);
        //蓋建築
        if (vBuildSet.AddNum != 0)
        {
            // Additions run after SetRoad, so each SetBuild works on the new road layout and on
            // any ground freed by earlier deletions and moves.
            for (setNum = 0; setNum < vBuildSet.BuildAddS.Length; setNum++)
            {
                // An unknown building ID (table entry ID 0) fails the whole set before SetBuild is
                // tried.
                vTableData = Main.TableManager.GetDataInfo(vBuildSet.BuildAddS[setNum].ID);
                if (vTableData.ID == 0)
                    return default(RDBMap);

                if (!Map.SetBuild(vBuildSet.BuildAddS[setNum].ID, vBuildSet.BuildAddS[setNum].X, vBuildSet.BuildAddS[setNum].Y, vBuildSet.BuildAddS[setNum].Dir))
                    return default(RDBMap);
            }
        }

        return Map;
    }
    /// <summary>
    /// Validates a city map and returns 0 when legal, or else the number of the first rule broken,
    /// so the order of the checks decides which code is reported. Grid cells run from 0 to 23 on
    /// both axes, and each occupied cell is packed as X * 1000 + Y, so (3, 5) becomes 3005. Each
    /// non-empty build is checked for ID range, single entries of IDs 103 and 101, table data,
    /// troops, footprint and placement against RoadS; after the loop come the presence, level and
    /// count checks.
    /// </summary>
    static public int CheckCityIsLegal(RDBMap Map)
    {
        bool HasRoute = false;
        bool HasPalace = false;
        DataInfo vTableData;
        DataInfo vSubTableData;
        int remainingSlot = 0;

        int RouteCount = 0;

        int PalaceLV = 0;
        int RouteLV = 0;

        int X_value;
        int X_s;
        int Y_s;

        // Pos_List gathers every cell claimed by buildings already checked, so overlap is found by
        // Contains, and each lookup is linear in the list size.
        List<int> Pos_List = new List<int>();
        Pos_List.Clear();
        foreach (RDBBuild build in Map.BuildS)
        {
            // Empty slots are skipped and are not counted in remainingSlot.
            if (build.ID == 0)
            {
                continue;
            }
            //內牆
            if (build.ID <= 100)
            {
                // IDs of 100 or less give 1 and IDs above 200 give 2, so only IDs 101 to 200 reach
                // the later checks.
                return 1;
            }
            //外牆
            if (build.ID > 200)
            {
                return 2;
            }
            //道路
            if (build.ID == 103)
            {
                // ID 103 may appear only once, and a second one gives 3; its LV becomes RouteLV
                // for the level lookup after the loop.
                if (HasRoute)
                    return 3;
                else
                    HasRoute = true;

                RouteLV = build.LV;
            }
            //皇宮
            if (build.ID == 101)
            {
                // ID 101 may also appear only once; a second one gives 4.
                if (HasPalace)
                    return 4;
                else
                    HasPalace = true;

                PalaceLV = build.LV;
            }


            // An entry with ID 0 from GetDataInfo marks an unknown building and gives 5; the
            // entry's TroopNumOfBuild, BuildSize and BuildPos drive the checks that follow.
            vTableData = Main.TableManager.GetDataInfo(build.ID);
            if (vTableData.ID == 0)
            {
                return 5;
            }
            // 部隊
            int troopNumber = 0;
            // Zero troop slots are empty. A troop ID above 100 gives 7, an ID with no table entry
            // gives 8, and each valid ID counts once, duplicates included. More than
            // TroopNumOfBuild of them gives 9.
            foreach (byte sub_ID in build.TroopIDS)
            {
                if (sub_ID == 0)
                    continue;
                if (sub_ID <= 0)
                {
                    return 6;
                }
                if (sub_ID > 100)
                {
                    return 7;
                }
                vSubTableData = Main.TableManager.GetDataInfo(sub_ID);
                if (vSubTableData.ID == 0)
                {
                    return 8;
                }

                troopNumber += 1;
            }
            if (vTableData.TroopNumOfBuild < troopNumber)
            {
                return 9;
            }


            //x,y不在內區
            X_value = 0;
            // The footprint is a BuildSize by BuildSize square starting at (X, Y) and growing
            // toward higher X and Y: BuildSize 2 at (3, 5) claims 3005, 3006, 4005 and 4006. A
            // column at 24 or beyond gives 10, a row gives 11, and a cell already claimed by an
            // earlier building gives 12.
            for (X_s = 0; X_s < vTableData.BuildSize; X_s++)
            {
                if (build.X + X_s >= 24)
                {
                    return 10;
                }
                for (Y_s = 0; Y_s < vTableData.BuildSize; Y_s++)
                {
                    if (build.Y + Y_s >= 24)
                    {
                        return 11;
                    }

                    //產生座標區域
                    X_value = (build.X + X_s) * 1000 + (build.Y + Y_s);
                    //檢查與其它建物的座標區域是否重複
                    if (Pos_List.Contains(X_value))
                    {
                        return 12;
                    }
                    //紀錄建物座標區域
                    Pos_List.Add(X_value);
                }
            }

            //道路和城牆檢查
            if (vTableData.BuildPos == 0)
            {
                //道路
                if (Map.RoadS[build.X, build.Y] != 1)
                {
                    // A building with BuildPos 0 must have its origin cell marked 1 in RoadS. Any
                    // other BuildPos goes to the else branch, which instead needs a strip of cells
                    // marked 1 along the side chosen by Dir.
                    return 13;
                }
                // The footprint loop always records the origin cell when BuildSize is at least 1,
                // so this returns 14 only when BuildSize is 0 or less and no cell was recorded.
                X_value = build.X * 1000 + build.Y;
                if (!Pos_List.Contains(X_value))
                {
                    return 14;
                }
            }
            else
            {
                //城牆                
                X_value = 0; X_s = 0; Y_s = 0;
                // Dir picks the side whose adjacent strip, BuildSize cells long, must be marked 1
                // in RoadS and free of any cell recorded so far, which means this building and
                // those before it. 0 is the column at X + BuildSize, 1 the row at Y - 1, 2 the row
                // at Y + BuildSize and 3 the column at X - 1. Example: Dir 0 with X 3, Y 5 and
                // BuildSize 2 checks (5, 5) and (5, 6). Any other Dir gives 31.
                switch (build.Dir)
                {
                    case 0:
                        X_s = build.X + vTableData.BuildSize;
                        if (X_s >= 24)
                            return 15;

                        for (Y_s = 0; Y_s < vTableData.BuildSize; Y_s++)
                        {
                            if (build.Y + Y_s >= 24)
                            {
                                return 16;
                            }
                            if (Map.RoadS[X_s, build.Y + Y_s] != 1)
                            {
                                return 17;
                            }
                            X_value = X_s * 1000 + (build.Y + Y_s);
                            if (Pos_List.Contains(X_value))
                            {
                                return 18;
                            }
                        }
                        break;
                    case 1:
                        // The strip is the row at Y - 1, so Dir 1 needs Y to be at least 1; at Y 0
                        // it returns 19.
                        Y_s = build.Y - 1;
                        if (Y_s < 0)
                            return 19;

                        for (X_s = 0; X_s < vTableData.BuildSize; X_s++)
                        {
                            if (build.X + X_s >= 24)
                            {
                                return 20;
                            }
                            if (Map.RoadS[build.X + X_s, Y_s] != 1)
                            {
                                return 21;
                            }

                            X_value = (build.X + X_s) * 1000 + Y_s;
                            if (Pos_List.Contains(X_value))
                            {
                                return 22;
                            }
                        }
                        break;
                    case 2:
                        Y_s = build.Y + vTableData.BuildSize;
                        if (Y_s >= 24)
                            return 23;

                        for (X_s = 0; X_s < vTableData.BuildSize; X_s++)
                        {
                            if (build.X + X_s >= 24)
                            {
                                return 24;
                            }

                            if (Map.RoadS[build.X + X_s, Y_s] != 1)
                            {
                                return 25;
                            }

                            X_value = (build.X + X_s) * 1000 + Y_s;
                            if (Pos_List.Contains(X_value))
                            {
                                return 26;
                            }
                        }
                        break;
                    case 3:
                        // The strip is the column at X - 1, so Dir 3 needs X to be at least 1; at
                        // X 0 it returns 27.
                        X_s = build.X - 1;
                        if (X_s < 0)
                            return 27;

                        for (Y_s = 0; Y_s < vTableData.BuildSize; Y_s++)
                        {
                            if (build.Y + Y_s >= 24)
                            {
                                return 28;
                            }
                            if (Map.RoadS[X_s, build.Y + Y_s] != 1)
                            {
                                return 29;
                            }
                            X_value = X_s * 1000 + (build.Y + Y_s);
                            if (Pos_List.Contains(X_value))
                            {
                                return 30;
                            }
                        }
                        break;
                    default:
                        return 31;
                }
            }

            remainingSlot += 1;
        }
        //檢查有沒有道路 皇宮
        if (!HasRoute)
        {
            return 32;
        }
        if (!HasPalace)
        {
            return 33;
        }

        //檢查建築點元素
        for (int index = 0; index < Map.RoadS.Length; index++)
        {
            // Counts set bits across all RoadS entries by testing bits 0 to 7 with GetBitsBoolean:
            // a value of 0x05 adds 2, and zero entries are skipped early.
            if (Map.RoadS[index] == 0)
                continue;

            for (byte bit = 0; bit < 8; bit++)
            {
                if (GetBitsBoolean(Map.RoadS[index], bit))
                {
                    RouteCount += 1;
                }
            }
        }
        // RouteLV comes from the single ID 103 entry and is converted with Int_To_Byte before
        // lookup; if the level table has no row for it (Lv 0), the map gets 34.
        LevelData vLevelData = Main.TableManager.GetLevelData(Int_To_Byte(RouteLV));
        if (vLevelData.Lv == 0)
        {
            return 34;
        }
        // Any failing build returns from inside the loop, so remainingSlot here is the number of
        // non-empty builds, and it must equal Map.BuildSCount.
        if (remainingSlot != Map.BuildSCount)
        {
            return 36;
        }
        return 0;
    }
    #endregion

    #region DamageChange
    /// <summary>
    /// Rolls a critical hit only while FightDataManager is in Battle status; otherwise it returns
    /// false and leaves Damage alone. BattleRandom over 0 to 100 is compared with the chance, so
    /// chances act as percents: a chance of 15 hits when the roll is below 15. On a hit, Damage is
    /// multiplied by the matching rate, rounded up, narrowed through Int_To_Ushort, and true is
    /// returned. Attacking generals, attacking regular units and the defending side each have their
    /// own chance and rate.
    /// </summary>
    static public bool GetDamageCritical(ref ushort Damage, bool IsAttacker, bool atkIsGeneral)
    {
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
            return false;
        if (IsAttacker)
        {
            if (atkIsGeneral)
            {
                if (BattleRandom(0f, 100f) < Main.FightDataManager.GeneralCriticalChance)
                {
                    // Example: Damage 120 with rate 1.5 gives 180, and Damage 7 with rate 1.5
                    // gives 10.5, which rounds up to 11.
                    Damage = Int_To_Ushort(Mathf.CeilToInt(Damage * Main.FightDataManager.GeneralCriticalDamageRate));
                    return true;
                }
            }
            else
            {
                if (BattleRandom(0f, 100f) < Main.FightDataManager.CriticalChance)
                {
                    Damage = Int_To_Ushort(Mathf.CeilToInt(Damage * Main.FightDataManager.CriticalDamageRate));
                    return true;
                }
            }
        }
        else
        {
            // When IsAttacker is false and atkIsGeneral is true there is never a critical, and no
            // random value is drawn.
            if (atkIsGeneral)
                return false;
            if (BattleRandom(0f, 100f) < Main.FightDataManager.EnemyCriticalChance)
            {
                Damage = Int_To_Ushort(Mathf.CeilToInt(Damage * Main.FightDataManager.EnemyCriticalDamageRate));
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Scales damage down for specific attacker and target kinds and returns Damage unchanged for
    /// every other pair. CeilToInt rounds the product up, so a reduced hit stays at least 1 unless
    /// it was 0: Damage 101 at 0.3 gives 31, and Damage 1 gives 1.
    /// </summary>
    static public ushort GetDamageChange(ushort Damage, byte AttackerType, byte BeAtkerType)
    {
        switch (AttackerType)
        {
            // 騎兵 vs 步兵 × 0.3
            case (byte)GameData.Troop_Kind.Cavalry:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Infantry)
                    return (ushort)Mathf.CeilToInt(Damage * 0.3f);
                break;
            // 弓兵 vs 騎兵 × 0.5
            case (byte)GameData.Troop_Kind.Archer:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Cavalry)
                    return (ushort)Mathf.CeilToInt(Damage * 0.5f);
                break;
            // 步兵 vs 弓兵 × 0.3
            case (byte)GameData.Troop_Kind.Infantry:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Archer)
                    return (ushort)Mathf.CeilToInt(Damage * 0.3f);
                break;
            // 征伐同盟
            case (byte)GameData.Troop_Kind.AllianceInfantry:
            // The three alliance attacker kinds share one rule: against AllianceCavalry or
            // AllianceCrossbowman, damage drops to 30 percent, rounded up.
            case (byte)GameData.Troop_Kind.AllianceSpearman:
            case (byte)GameData.Troop_Kind.AllianceArcher:
                if (BeAtkerType == (byte)GameData.Troop_Kind.AllianceCavalry)
                    return (ushort)Mathf.CeilToInt(Damage * 0.3f);
                if (BeAtkerType == (byte)GameData.Troop_Kind.AllianceCrossbowman)
                    return (ushort)Mathf.CeilToInt(Damage * 0.3f);
                break;
            default:
                break;
        }
        return Damage;
    }
    /// <summary>
    /// Returns true for exactly three pairs: Infantry attacking Cavalry, Cavalry attacking Archer,
    /// and Archer attacking Infantry. Each is the reverse of a pair that GetDamageChange reduces,
    /// such as Cavalry hitting Infantry at 0.3.
    /// </summary>
    static public bool GetArmyNemesis(byte AttackerType, byte BeAtkerType)
    {
        switch (AttackerType)
        {
            // 步兵 vs 騎兵
            case (byte)GameData.Troop_Kind.Infantry:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Cavalry)
                    return true;
                break;
            // 騎兵 vs 弓兵
            case (byte)GameData.Troop_Kind.Cavalry:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Archer)
                    return true;
                break;
            // 弓兵 vs 步兵
            case (byte)GameData.Troop_Kind.Archer:
                if (BeAtkerType == (byte)GameData.Troop_Kind.Infantry)
                    return true;
                break;
            default:
                break;

        }
        return false;
    }
    /// <summary>
    /// Returns an extra amount derived from a skill effect, not the final damage, and effect ID 0
    /// returns 0. Type 1 sums per-kind shares: Set1 to Set4 name target types, and Set5 to Set8
    /// give the matching shares in units of 1/10000. Type 2 uses Set1 as a mode and Set5 as a share
    /// or a flat amount. Types 3 and 4 use Set3 as the mode and Set4 as a whole-percent share or a
    /// flat amount, scaled by employmentEffect. Any other type returns 0.
    /// </summary>
    static public ushort GetSkillDamage(ushort Effect_ID, ushort Damege, byte BeAtkerKind, byte BeAtkerType, bool BeAtketIsGeneral)
    {
        ushort Result = 0;
        // employmentEffect is a percent scale used only by types 3 and 4. 100 leaves values as
        // they are; when the target is a general and CoinEffect is positive, CoinEffect replaces
        // it, so CoinEffect 50 halves the result.
        float employmentEffect = 100f;
        if (Effect_ID == 0)
            return 0;
        EffectData vEffectData = Main.TableManager.GetEffectData(Effect_ID);
        //	舉例 AtkBoost 表 : set1 = 2 , set5 = 500 (對步兵5% 傷害)  , set2 = 3 , set6 = 1000 (對騎兵 10% 傷害)
        //	表示攻擊並傷害步兵5% , 攻擊並傷害騎兵 10%	

        if (BeAtketIsGeneral && vEffectData.CoinEffect > 0)
        {
            employmentEffect = vEffectData.CoinEffect;
        }

        if (vEffectData.Type == 1)
        {
            // Example: Damege 2000, with Set1 equal to the target type and Set5 500, adds 2000 *
            // 500 / 10000 = 100. If several Set slots name the same type, all their shares add up.
            if (BeAtkerType == vEffectData.Set1)
                Result += (ushort)(Damege * vEffectData.Set5 / 10000);
            if (BeAtkerType == vEffectData.Set2)
                Result += (ushort)(Damege * vEffectData.Set6 / 10000);
            if (BeAtkerType == vEffectData.Set3)
                Result += (ushort)(Damege * vEffectData.Set7 / 10000);
            if (BeAtkerType == vEffectData.Set4)
                Result += (ushort)(Damege * vEffectData.Set8 / 10000);
        }
        else
        {
            switch (vEffectData.Type)
            {
                case 2:
                    // Modes 1 and 2 subtract a share or a flat Set5 for any target that is not of
                    // Coin kind. Because Result starts at 0 and is a ushort, the subtraction wraps
                    // in the default unchecked context: taking away 100 leaves 65436. Modes 13 and
                    // 14 add for non-Coin targets, 15 and 16 only for Player or SmartAI targets,
                    // and 17 and 18 only for Enemy or Building targets. The odd modes use a share
                    // of Damege, the even ones a flat Set5.
                    switch (vEffectData.Set1)
                    {
                        case 1:
                            //敵方
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result -= (ushort)(Damege * vEffectData.Set5 / 10000);
                            }
                            break;
                        case 2:
                            //敵方
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result -= vEffectData.Set5;
                            }
                            break;
                        case 13:
                            //自己
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result += (ushort)(Damege * vEffectData.Set5 / 10000);
                            }
                            break;
                        case 14:
                            //自己
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result += vEffectData.Set5;
                            }
                            break;
                        case 15:
                            //攻方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Player || BeAtkerKind == (byte)GameData.Fight_Army_Kind.SmartAI)
                            {
                                // Assigning instead of adding gives the same value here, because
                                // Result is still 0 when this switch runs.
                                Result = (ushort)(Damege * vEffectData.Set5 / 10000);
                            }
                            break;
                        case 16:
                            //攻方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Player || BeAtkerKind == (byte)GameData.Fight_Army_Kind.SmartAI)
                            {
                                Result += vEffectData.Set5;
                            }
                            break;
                        case 17:
                            //防方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Enemy || BeAtkerKind == (byte)GameData.Fight_Army_Kind.Building)
                            {
                                // The share is taken of the damage, as in the other percentage
                                // cases.
                                Result = (ushort)(Damege * vEffectData.Set5 / 10000);
                            }
                            break;
                        case 18:
                            //防方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Enemy || BeAtkerKind == (byte)GameData.Fight_Army_Kind.Building)
                            {
                                Result += vEffectData.Set5;
                            }
                            break;
                    }
                    break;
                case 3:
                case 4:
                    // The mode numbers are the same as under type 2, but the share is a whole
                    // percent (Set4 / 100), and every amount is multiplied by employmentEffect /
                    // 100. Example: Damege 200, Set4 20 and employmentEffect 100 give 40; with
                    // employmentEffect 50 they give 20. Modes 1 and 2 subtract from 0 and wrap the
                    // same way as under type 2.
                    switch (vEffectData.Set3)
                    {
                        case 1:
                            //敵方
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result -= (ushort)(Damege * vEffectData.Set4 / 100 * employmentEffect / 100f);
                            }
                            break;
                        case 2:
                            //敵方
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result -= (ushort)(vEffectData.Set4 * employmentEffect / 100f);
                            }
                            break;
                        case 13:
                            //自己
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result = (ushort)(Result + Damege * vEffectData.Set4 / 100 * employmentEffect / 100f);

                            }
                            break;
                        case 15:
                            //攻方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Player || BeAtkerKind == (byte)GameData.Fight_Army_Kind.SmartAI)
                            {
                                Result = (ushort)(Result + Damege * vEffectData.Set4 / 100 * employmentEffect / 100f);
                            }
                            break;
                        case 17:
                            //防方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Enemy || BeAtkerKind == (byte)GameData.Fight_Army_Kind.Building)
                            {
                                Result = (ushort)(Result + Damege * vEffectData.Set4 / 100 * employmentEffect / 100f);
                            }
                            break;
                        case 14:
                            //自己
                            if (BeAtkerKind != (byte)GameData.Fight_Army_Kind.Coin)
                            {
                                Result += (ushort)(vEffectData.Set4 * employmentEffect / 100f);
                            }
                            break;
                        case 16:
                            //攻方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Player || BeAtkerKind == (byte)GameData.Fight_Army_Kind.SmartAI)
                            {
                                Result += (ushort)(vEffectData.Set4 * employmentEffect / 100f);
                            }
                            break;
                        case 18:
                            //防方
                            if (BeAtkerKind == (byte)GameData.Fight_Army_Kind.Enemy || BeAtkerKind == (byte)GameData.Fight_Army_Kind.Building)
                            {
                                Result += (ushort)(vEffectData.Set4 * employmentEffect / 100f);
                            }
                            break;
                    }
                    break;
            }
        }


        return Result;
    }
    /// <summary>
    /// The three coin skill helpers derive an effect ID as the hero's base ID plus level minus 1:
    /// base 300 at level 3 gives 302, level 1 gives the base itself, and level 0 gives base - 1.
    /// Int_To_Ushort converts the int sum.
    /// </summary>
    static public ushort GetCoinAtkSkill(byte CoinID, byte CoinLv)
    {
        return Int_To_Ushort(Main.TableManager.GetHeroData(CoinID).effect_ID1 + CoinLv - 1);
    }
    /// <summary>
    /// Same rule as GetCoinAtkSkill, based on effect_ID2.
    /// </summary>
    static public ushort GetCoinDefSkill(byte CoinID, byte CoinLv)
    {
        return Int_To_Ushort(Main.TableManager.GetHeroData(CoinID).effect_ID2 + CoinLv - 1);
    }
    /// <summary>
    /// Same rule as GetCoinAtkSkill, based on Passive.
    /// </summary>
    static public ushort GetCoinBuffSkill(byte CoinID, byte CoinLv)
    {
        return Int_To_Ushort(Main.TableManager.GetHeroData(CoinID).Passive + CoinLv - 1);
    }
    #endregion

    #region Equip
    /// <summary>
    /// Fills an equipment tooltip from the item's two effects, read through Parm3 and Parm4. A type
    /// 1 effect shows one or two rows, each with the item icon, a target icon and a value. Any
    /// other type, type 0 included, writes a damage percent into the description label. Only
    /// Lbl_EquipName may be null, since every other widget is dereferenced.
    /// </summary>
    public static void SetSprite_and_Value_For_Equipment(ItemData itemData, UILabel Lbl_EquipName, UISprite Sprite_EquUi_PlusArmor1, UISprite Sprite_EquUi_PA_Arrow1, UISprite Sprite_EquUi_PlusArmor2, UISprite Sprite_EquUi_PlusArmor3, UISprite Sprite_EquUi_PA_Arrow2, UISprite Sprite_EquUi_PlusArmor4, UILabel Lbl_EquipUi_PlusArmor1, UILabel Lbl_EquipUi_PlusArmor2, UILabel Lbl_EquipUi_PlusArmorDesr)
    {
        EffectData[] effectDatas = new EffectData[2];
        effectDatas[0] = Main.TableManager.GetEffectData(itemData.Parm3);
        effectDatas[1] = Main.TableManager.GetEffectData(Int_To_Ushort(itemData.Parm4));
        // When at least one effect is set, the pair is expected to have different types, one of
        // them type 1. Breaking either rule only logs an error, and drawing carries on.
        if (effectDatas[0].Type != 0 || effectDatas[1].Type != 0)
        {
            if (effectDatas[0].Type == effectDatas[1].Type)
                Debug.LogError("The Same Effect");
            if (effectDatas[0].Type != 1 && effectDatas[1].Type != 1)
                Debug.LogError("NO RESTRAINT Effect");
        }
        if (Lbl_EquipName != null)
        {
            Lbl_EquipName.text = itemData.Name;
        }
        for (int i = 0; i < effectDatas.Length; i++)
        {
            if (effectDatas[i].Type != 1)
            {
                // Set5 is in hundredths of a percent: 300 prints "傷害 + 3%" and 250 prints "傷害 +
                // 2.5%". The label is hidden when Set5 is 0. If both effects take this branch, the
                // second one's text and visibility win.
                if (effectDatas[i].Set5 % 100 == 0)
                    Lbl_EquipUi_PlusArmorDesr.text = String.Format("傷害 + {0}%", effectDatas[i].Set5 / 100);
                else
                    Lbl_EquipUi_PlusArmorDesr.text = String.Format("傷害 + {0:0.0}%", effectDatas[i].Set5 / 100f);
                if (effectDatas[i].Set5 == 0)
                    SetActiveCarefully(Lbl_EquipUi_PlusArmorDesr.gameObject, false);
                else
                    SetActiveCarefully(Lbl_EquipUi_PlusArmorDesr.gameObject, true);
            }
            else
            {
                SetActiveCarefully(Sprite_EquUi_PlusArmor1.gameObject, true);
                SetActiveCarefully(Sprite_EquUi_PA_Arrow1.gameObject, true);
                SetActiveCarefully(Sprite_EquUi_PlusArmor2.gameObject, true);
                SetActiveCarefully(Lbl_EquipUi_PlusArmor1.gameObject, true);
                // The first row pairs the item's own icon from Parm2 with the icon for Set1 and
                // the Set5 value. The second row uses Set2 and Set6 and is shown only when Set2 is
                // positive.
                Set_WeaponIcon_Sprite(itemData.Parm2, Sprite_EquUi_PlusArmor1);
                Set_WeaponIcon_Sprite(effectDatas[i].Set1, Sprite_EquUi_PlusArmor2);
                Lbl_EquipUi_PlusArmor1.text = String.Format(" + {0}", effectDatas[i].Set5);

                if (effectDatas[i].Set2 <= 0)
                {
                    SetActiveCarefully(Sprite_EquUi_PlusArmor3.gameObject, false);
                    SetActiveCarefully(Sprite_EquUi_PA_Arrow2.gameObject, false);
                    SetActiveCarefully(Sprite_EquUi_PlusArmor4.gameObject, false);
                    SetActiveCarefully(Lbl_EquipUi_PlusArmor2.gameObject, false);
                }
                else
                {
                    SetActiveCarefully(Sprite_EquUi_PlusArmor3.gameObject, true);
                    SetActiveCarefully(Sprite_EquUi_PA_Arrow2.gameObject, true);
                    SetActiveCarefully(Sprite_EquUi_PlusArmor4.gameObject, true);
                    SetActiveCarefully(Lbl_EquipUi_PlusArmor2.gameObject, true);
                    Set_WeaponIcon_Sprite(itemData.Parm2, Sprite_EquUi_PlusArmor3);
                    Set_WeaponIcon_Sprite(effectDatas[i].Set2, Sprite_EquUi_PlusArmor4);
                    Lbl_EquipUi_PlusArmor2.text = String.Format(" + {0}", effectDatas[i].Set6);
                }
            }
        }
    }

    /// <summary>
    /// Shows a plain item: its name, with " x N" appended when StackNum is above 1 (a stack of 5
    /// ends in " x 5"), and its description. It then hides all nine equipment-effect widgets that
    /// SetSprite_and_Value_For_Equipment can turn on. Only the name and info labels may be null.
    /// </summary>
    public static void SetSprite_and_Value_For_Item(ItemData itemData, UILabel Lbl_ItemName, UILabel Lbl_ItemInfo, UISprite Sprite_EquUi_PlusArmor1, UISprite Sprite_EquUi_PA_Arrow1, UISprite Sprite_EquUi_PlusArmor2, UISprite Sprite_EquUi_PlusArmor3, UISprite Sprite_EquUi_PA_Arrow2, UISprite Sprite_EquUi_PlusArmor4, UILabel Lbl_EquipUi_PlusArmor1, UILabel Lbl_EquipUi_PlusArmor2, UILabel Lbl_EquipUi_PlusArmorDesr)
    {
        if (Lbl_ItemName != null)
        {
            Lbl_ItemName.text = itemData.Name;
            if (itemData.StackNum > 1)
            {
                Lbl_ItemName.text = Lbl_ItemName.text + " x " + itemData.StackNum.ToString();
            }
        }
        if (Lbl_ItemInfo != null)
        {
            Lbl_ItemInfo.text = itemData.Description;
            SetActiveCarefully(Lbl_ItemInfo.gameObject, true);
        }
        SetActiveCarefully(Lbl_EquipUi_PlusArmorDesr.gameObject, false);
        SetActiveCarefully(Sprite_EquUi_PlusArmor1.gameObject, false);
        SetActiveCarefully(Sprite_EquUi_PA_Arrow1.gameObject, false);
        SetActiveCarefully(Sprite_EquUi_PlusArmor2.gameObject, false);
        SetActiveCarefully(Lbl_EquipUi_PlusArmor1.gameObject, false);

        SetActiveCarefully(Sprite_EquUi_PlusArmor3.gameObject, false);
        SetActiveCarefully(Sprite_EquUi_PA_Arrow2.gameObject, false);
        SetActiveCarefully(Sprite_EquUi_PlusArmor4.gameObject, false);
        SetActiveCarefully(Lbl_EquipUi_PlusArmor2.gameObject, false);

    }
    #endregion

    /// <summary>
    /// Adds an equipment item's effect values into Totalvalue, which needs at least 25 slots;
    /// otherwise the call logs and returns without change. Non-type-1 effects, type 0 included, add
    /// Set5 / 100 to slot 24, so Set5 500 adds 5. Type 1 effects add Set5 to the slot numbered by
    /// Set1 and, when Set2 is not zero, Set6 to the slot numbered by Set2, so both must be valid
    /// indexes. The type checks only log errors, as in the tooltip method.
    /// </summary>
    static public void Add_and_out_EquipmentValue(ushort equipId, ref float[] Totalvalue)
    {
        if (Totalvalue.Length < 25)
        {
            Debug.LogError("Error Data");
            return;
        }
        ItemData itemData = Main.TableManager.GetItemData(equipId);
        EffectData[] effectDatas = new [] { Main.TableManager.GetEffectData(itemData.Parm3), Main.TableManager.GetEffectData(Int_To_Ushort(itemData.Parm4)) };
        if (effectDatas[0].Type != 0 || effectDatas[1].Type != 0)
        {
            if (effectDatas[0].Type == effectDatas[1].Type)
                Debug.LogError("The Same Effect");
            if (effectDatas[0].Type != 1 && effectDatas[1].Type != 1)
                Debug.LogError("NO RESTRAINT Effect");
        }

        for (int i = 0; i < effectDatas.Length; i++)
        {
            if (effectDatas[i].Type != 1)
            {
                Totalvalue[24] += effectDatas[i].Set5 / 100f;
            }
            else
            {
                Totalvalue[effectDatas[i].Set1] += effectDatas[i].Set5;
                if (effectDatas[i].Set2 != 0)
                {
                    Totalvalue[effectDatas[i].Set2] += effectDatas[i].Set6;
                }
            }
        }
    }

    #region HermiteCalculate
    /// <summary>
    /// Picks the start tangent for a curve from StartPos to TargetPos according to where the target
    /// lies. The signs of the offset's x and y, and which component is larger, choose a sideways
    /// amount along MainCamera's right axis (±30, ±100 or ±10). The result always has 300 along the
    /// camera's up axis, so it depends on camera orientation, and MainCamera must exist. Example:
    /// offset (5, 2) gives right * 30 + up * 300, while (2, 5) gives right * -30.
    /// </summary>
    static public UnityEngine.Vector3 GetHermiteStartVector(UnityEngine.Vector3 TargetPos, UnityEngine.Vector3 StartPos)
    {
        UnityEngine.Vector3 Result = TargetPos - StartPos;
        if (Result.x >= 0)
        {
            if (Result.y >= 0)
            {
                if (Result.x > Result.y)
                {

                    return MainCamera.transform.right * 30f + MainCamera.transform.up * 300f;
                }
                else
                {
                    return MainCamera.transform.right * -30f + MainCamera.transform.up * 300f;

                }
            }
            else
            {
                if (Result.x > -Result.y)
                {
                    return MainCamera.transform.right * 100f + MainCamera.transform.up * 300f;

                }
                else
                {
                    return MainCamera.transform.right * 100f + MainCamera.transform.up * 300f;

                }
            }
        }
        else
        {
            if (Result.y >= 0)
            {
                if (-Result.x > Result.y)
                {
                    return MainCamera.transform.right * -100f + MainCamera.transform.up * 300f;

                }
                else
                {
                    return MainCamera.transform.right * -100f + MainCamera.transform.up * 300f;

                }
            }
            else
            {
                if (Result.y >= Result.x)
                {
                    return MainCamera.transform.right * -10f + MainCamera.transform.up * 300f;

                }
                else
                {
                    return MainCamera.transform.right * 10f + MainCamera.transform.up * 300f;

                }
            }
        }

    }
    /// <summary>
    /// Uses the same branches and sideways amounts as GetHermiteStartVector, but with a negative up
    /// component: -600 when both offset components are non-negative, -450 when both are negative,
    /// and -300 otherwise. Example: offset (5, 2) gives right * 30 + up * -600.
    /// </summary>
    static public UnityEngine.Vector3 GetHermiteTargetVector(UnityEngine.Vector3 TargetPos, UnityEngine.Vector3 StartPos)
    {
        UnityEngine.Vector3 Result = TargetPos - StartPos;
        if (Result.x >= 0)
        {
            if (Result.y >= 0)
            {
                if (Result.x > Result.y)
                {

                    return MainCamera.transform.right * 30f + MainCamera.transform.up * -600f;
                }
                else
                {
                    return MainCamera.transform.right * -30f + MainCamera.transform.up * -600f;

                }
            }
            else
            {
                if (Result.x > -Result.y)
                {
                    return MainCamera.transform.right * 100f + MainCamera.transform.up * -300f;

                }
                else
                {
                    return MainCamera.transform.right * 100f + MainCamera.transform.up * -300f;

                }
            }
        }
        else
        {
            if (Result.y >= 0)
            {
                if (-Result.x > Result.y)
                {
                    return MainCamera.transform.right * -100f + MainCamera.transform.up * -300f;

                }
                else
                {
                    return MainCamera.transform.right * -100f + MainCamera.transform.up * -300f;

                }
            }
            else
            {
                if (Result.y >= Result.x)
                {
                    return MainCamera.transform.right * -10f + MainCamera.transform.up * -450f;
                }
                else
                {
                    return MainCamera.transform.right * 10f + MainCamera.transform.up * -450f;
                }
            }
        }
    }
    #endregion

    #region BattleResult
    /// <summary>
    /// Rates a time score from 0 to 3. The base is 12000 plus DefPoint scaled by parm 21's N1 in
    /// thousandths, and each threshold is that base times parm 22's N1 to N4 in thousandths,
    /// truncated. The first threshold exceeded decides: above N1 or N2 gives 3, N3 gives 2, N4
    /// gives 1, and anything else gives 0. With descending N values each rank covers its own band;
    /// otherwise an earlier check shadows a later one. Example: DefPoint 0 makes the base 12000,
    /// and N3 500 sets a threshold of 6000.
    /// </summary>
    static public byte GetBattleTimeRank(int TimePoint)
    {
        RParm parm = Main.TableManager.GetParm(21);
        RParm parm2 = Main.TableManager.GetParm(22);
        int DefAddTime = 12000 + (int)Math.Truncate(Main.SceneManager.Map.DefPoint * 0.001f * parm.N1);

        if (TimePoint > (int)System.Math.Truncate(DefAddTime * 0.001f * parm2.N1))
        {
            return 3;
        }
        else
            if (TimePoint > (int)System.Math.Truncate(DefAddTime * 0.001f * parm2.N2))
        {
            return 3;
        }
        else
                if (TimePoint > (int)System.Math.Truncate(DefAddTime * 0.001f * parm2.N3))
        {
            return 2;
        }
        else
                    if (TimePoint > (int)System.Math.Truncate(DefAddTime * 0.001f * parm2.N4))
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Uses the same banding as GetBattleTimeRank, with parm 23's N1 to N4 as thousandths of
    /// Main.SaveData.TroopS.Max_TroopAttack. Example: Max_TroopAttack 8000 and N4 250 put the rank
    /// 1 threshold at 2000, so TroopPoint 2001 gets at least 1.
    /// </summary>
    static public byte GetBattleTroopRank(int TroopPoint)
    {
        RParm parm = Main.TableManager.GetParm(23);
        int DefAddPoint = Main.SaveData.TroopS.Max_TroopAttack;

        if (TroopPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N1))
        {
            return 3;
        }
        else
        if (TroopPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N2))
        {
            return 3;
        }
        else
                if (TroopPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N3))
        {
            return 2;
        }
        else
                    if (TroopPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N4))
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Uses the same banding with parm 24's N1 to N4 as thousandths of the current scene map's
    /// DefPoint, with no fixed offset added.
    /// </summary>
    static public byte GetBattleBreakRank(int BreakPoint)
    {
        RParm parm = Main.TableManager.GetParm(24);
        int DefAddPoint = Main.SceneManager.Map.DefPoint;

        if (BreakPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N1))
        {
            return 3;
        }
        else
            if (BreakPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N2))
        {
            return 3;
        }
        else
                if (BreakPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N3))
        {
            return 2;
        }
        else
                    if (BreakPoint > (int)System.Math.Truncate(DefAddPoint * 0.001f * parm.N4))
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Combines the three ranks as a sum weighted by parm 25's N1 to N3, then bands the sum against
    /// parm 26's N1 to N4, used directly rather than as thousandths. Example: ranks 3, 2 and 1 with
    /// all weights 1 sum to 6; with N2 7, N3 5 and N1 no lower than N2, that gives rank 2.
    /// </summary>
    static public byte GetBattleTotalRank(byte Rank_Time, byte Rank_Troop, byte Rank_Break)
    {
        RParm parm1 = Main.TableManager.GetParm(25);
        RParm parm2 = Main.TableManager.GetParm(26);

        int Value = Rank_Time * parm1.N1 + Rank_Troop * parm1.N2 + Rank_Break * parm1.N3;
        if (Value > parm2.N1)
        {
            return 3;
        }
        else
            if (Value > parm2.N2)
        {
            return 3;
        }
        else
                if (Value > parm2.N3)
        {
            return 2;
        }
        else
                    if (Value > parm2.N4)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Maps rank 3 to "S", 2 to "A" and 1 to "B"; any other value, 0 included, gives "C".
    /// </summary>
    static public string GetRankString(byte Rank)
    {
        switch (Rank)
        {
            case 1:
                return "B";
            case 2:
                return "A";
            case 3:
                return "S";
        }
        return "C";
    }
    #endregion

}

/*
 * Serializable save models for unlocked diary and note-diary entries, each a list of id records
 * with a lookup by id. They are separate types so each can be loaded and saved on its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public class DiaryUnitData
    {
        public string m_id;

        public DiaryUnitData(string id)
        {
            m_id = id;
        }
    }

    [Serializable]
    public class DiaryData
    {
        public List<DiaryUnitData> m_units;

        public DiaryData()
        {
            m_units = new List<DiaryUnitData>();
        }

        public bool IsDiaryUnitExist(string diaryId)
        {
            // Linear search comparing ids with ordinal string equality; true when any record
            // matches.
            return !(m_units.Find((DiaryUnitData x) => { return x.m_id == diaryId; }) == null);
        }


    }

    [Serializable]
    public class NoteDiaryData
    {
        public List<DiaryUnitData> m_units;

        public NoteDiaryData()
        {
            m_units = new List<DiaryUnitData>();
        }

        public bool IsDiaryUnitExist(string diaryId)
        {
            return !(m_units.Find((DiaryUnitData x) => { return x.m_id == diaryId; }) == null);
        }


    }
}

public enum eSkillKind
{ None = 0
, Atk  = 2                //攻擊功能
, Skill= 3                //技能功能
, Heal = 4                //治療功能
}

/*
 * Declares a protobuf-net message that carries eighteen float values in four groups, all tagged in
 * one numbered sequence. There are base stats, their "Calculated" and "Percent" variants, and six
 * sub-stats. Each property only reads and writes its private backing field, so the class holds
 * data and computes nothing.
 */
using ProtoBuf;

namespace GameCenter.Client.Commands
{
  /// <summary>
  /// protobuf-net serializes only the properties marked with ProtoMember, not the private fields
  /// behind them.
  /// </summary>
  [ProtoContract]
  public class UserStatsProto
  {
    /// <summary>
    /// None of the fields has an initializer, so a value missing from a decoded message stays at
    /// 0f.
    /// </summary>
    private float defence;
    private float movement;
    private float attack;
    private float passing;
    private float defenceCalculated;
    private float movementCalculated;
    private float attackCalculated;
    private float passingCalculated;
    private float defencePercent;
    private float movementPercent;
    private float attackPercent;
    private float passingPercent;
    private float subStatTackleAttack;
    private float subStatTackleDefend;
    private float subStatSaveChance;
    private float subStatScoreChance;
    private float subStatMoveSpeed;
    private float subStatPassSuccessChance;

    /// <summary>
    /// Values are matched on the wire by tag number, not by name. Renaming a property is harmless,
    /// but changing or reusing a tag makes older messages decode into the wrong property.
    /// </summary>
    [ProtoMember(1)]
    public float Defence
    {
      get => this.defence;
      set => this.defence = value;
    }

    [ProtoMember(2)]
    public float Movement
    {
      get => this.movement;
      set => this.movement = value;
    }

    [ProtoMember(3)]
    public float Attack
    {
      get => this.attack;
      set => this.attack = value;
    }

    [ProtoMember(4)]
    public float Passing
    {
      get => this.passing;
      set => this.passing = value;
    }

    /// <summary>
    /// Tags 5 to 8 list the same four stats in the same order as tags 1 to 4: defence, movement,
    /// attack, passing.
    /// </summary>
    [ProtoMember(5)]
    public float DefenceCalculated
    {
      get => this.defenceCalculated;
      set => this.defenceCalculated = value;
    }

    [ProtoMember(6)]
    public float MovementCalculated
    {
      get => this.movementCalculated;
      set => this.movementCalculated = value;
    }

    [ProtoMember(7)]
    public float AttackCalculated
    {
      get => this.attackCalculated;
      set => this.attackCalculated = value;
    }

    [ProtoMember(8)]
    public float PassingCalculated
    {
      get => this.passingCalculated;
      set => this.passingCalculated = value;
    }

    /// <summary>
    /// Tags 9 to 12 keep that same defence, movement, attack, passing order again.
    /// </summary>
    [ProtoMember(9)]
    public float DefencePercent
    {
      get => this.defencePercent;
      set => this.defencePercent = value;
    }

    [ProtoMember(10)]
    public float MovementPercent
    {
      get => this.movementPercent;
      set => this.movementPercent = value;
    }

    [ProtoMember(11)]
    public float AttackPercent
    {
      get => this.attackPercent;
      set => this.attackPercent = value;
    }

    [ProtoMember(12)]
    public float PassingPercent
    {
      get => this.passingPercent;
      set => this.passingPercent = value;
    }

    /// <summary>
    /// The six sub-stats have no matching entries in the other groups.
    /// </summary>
    [ProtoMember(13)]
    public float SubStatTackleAttack
    {
      get => this.subStatTackleAttack;
      set => this.subStatTackleAttack = value;
    }

    [ProtoMember(14)]
    public float SubStatTackleDefend
    {
      get => this.subStatTackleDefend;
      set => this.subStatTackleDefend = value;
    }

    [ProtoMember(15)]
    public float SubStatSaveChance
    {
      get => this.subStatSaveChance;
      set => this.subStatSaveChance = value;
    }

    [ProtoMember(16)]
    public float SubStatScoreChance
    {
      get => this.subStatScoreChance;
      set => this.subStatScoreChance = value;
    }

    [ProtoMember(17)]
    public float SubStatMoveSpeed
    {
      get => this.subStatMoveSpeed;
      set => this.subStatMoveSpeed = value;
    }

    /// <summary>
    /// Tags 1 to 18 are all taken, so any added member needs a number above 18.
    /// </summary>
    [ProtoMember(18)]
    public float SubStatPassSuccessChance
    {
      get => this.subStatPassSuccessChance;
      set => this.subStatPassSuccessChance = value;
    }
  }
}

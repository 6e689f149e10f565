using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
/// <summary>
/// Hand-written type model for the save format. The index of each type in knownTypes is the key
/// passed to Serialize and Deserialize, so the order of that array must not change.
/// </summary>
public sealed class DataBuilder : ProtoBuf.Meta.TypeModel {
	private static readonly Type[] knownTypes = new Type[] {
		typeof(Data.GameData)
		, typeof(Data.InstantSave)
		, typeof(Data.Root)
	};
	/// <summary>
	/// Fields equal to their default (null strings, zero ints, null arrays) are skipped, so on
	/// reading they come back as the object's own defaults. An empty array writes nothing at all.
	/// </summary>
	private static void Write(Data.GameData obj, ProtoBuf.ProtoWriter dest) {
		// Only the exact type is handled; a derived instance throws instead of silently losing its
		// extra fields.
		if (obj.GetType() != typeof(Data.GameData)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.GameData), obj.GetType());
		}
		string val1 = obj.dataString;
		if (val1 != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(val1, dest);
		}
		int val2 = obj.dataInt;
		if (val2 != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val2, dest);
		}
		// Arrays are written unpacked, one header per element. Any null check on elements is
		// unnecessary since they are ints.
		int[] val3 = obj.difficulty;
		if (val3 != null) {
			for (int i = 0; i < val3.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(val3[i], dest);
			}
		}
		int val4 = obj.maxDifficultyNumber;
		if (val4 != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val4, dest);
		}
		int[] val5 = obj.difficulty_plusMode;
		if (val5 != null) {
			for (int i = 0; i < val5.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(val5[i], dest);
			}
		}
		int[] val6 = obj.seedFactory;
		if (val6 != null) {
			for (int i = 0; i < val6.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(val6[i], dest);
			}
		}
		string val7 = obj.key;
		if (val7 != null) {
			// The key uses field number 100, leaving numbers 7 to 99 free for later fields without
			// clashing.
			ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(val7, dest);
		}
	}
	/// <summary>
	/// The target is created lazily on the first field header and noted with the reader so
	/// reference tracking sees it. An empty message still yields a new instance through the
	/// fallback after the loop.
	/// </summary>
	private static Data.GameData Read(Data.GameData obj, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
			case 1: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				string val1 = source.ReadString();
				if (val1 != null) {
					obj.dataString = val1;
				}
				break;
			}
			case 2: {
				if (obj == null) {
					Data.GameData reference2 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference2, source);
					obj = reference2;
				}
				obj.dataInt = source.ReadInt32();
				break;
			}
			case 3: {
				if (obj == null) {
					Data.GameData reference3 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference3, source);
					obj = reference3;
				}
				int[] val3 = obj.difficulty;
				List<int> list = new List<int>();
				// Repeated ints arrive either as one header per value or as a single
				// length-prefixed packed block; both forms are accepted, so data written either
				// way reads back the same.
				if (source.WireType != ProtoBuf.WireType.String) {
					do {
						list.Add(source.ReadInt32());
					} while (source.TryReadFieldHeader(source.FieldNumber));
				} else {
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source)) {
						list.Add(source.ReadInt32());
					}
					ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				int num2;
				if (val3 == null) {
					num2 = 0;
				} else {
					num2 = val3.Length;
				}
				// Values read now are appended after any array the object already holds rather
				// than replacing it. For example, an existing {1, 2} plus a read of {3} gives {1,
				// 2, 3}, so merging into a populated object grows the list.
				int[] val5 = new int[num2 + list.Count];
				if (num2 != 0) {
					val3.CopyTo(val5, 0);
				}
				list.CopyTo(val5, num2);
				if (val5 != null) {
					obj.difficulty = val5;
				}
				break;
			}
			case 4: {
				if (obj == null) {
					Data.GameData reference4 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference4, source);
					obj = reference4;
				}
				obj.maxDifficultyNumber = source.ReadInt32();
				break;
			}
			case 5: {
				if (obj == null) {
					Data.GameData reference5 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference5, source);
					obj = reference5;
				}
				int[] val8 = obj.difficulty_plusMode;
				List<int> list2 = new List<int>();
				if (source.WireType != ProtoBuf.WireType.String) {
					do {
						list2.Add(source.ReadInt32());
					} while (source.TryReadFieldHeader(source.FieldNumber));
				} else {
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source)) {
						list2.Add(source.ReadInt32());
					}
					ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				int num4;
				if (val8 == null) {
					num4 = 0;
				} else {
					num4 = val8.Length;
				}
				int[] val9 = new int[num4 + list2.Count];
				if (num4 != 0) {
					val8.CopyTo(val9, 0);
				}
				list2.CopyTo(val9, num4);
				if (val9 != null) {
					obj.difficulty_plusMode = val9;
				}
				break;
			}
			case 6: {
				if (obj == null) {
					Data.GameData reference6 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference6, source);
					obj = reference6;
				}
				int[] val11 = obj.seedFactory;
				List<int> list3 = new List<int>();
				if (source.WireType != ProtoBuf.WireType.String) {
					do {
						list3.Add(source.ReadInt32());
					} while (source.TryReadFieldHeader(source.FieldNumber));
				} else {
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source)) {
						list3.Add(source.ReadInt32());
					}
					ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				int num6;
				if (val11 == null) {
					num6 = 0;
				} else {
					num6 = val11.Length;
				}
				int[] val12 = new int[num6 + list3.Count];
				if (num6 != 0) {
					val11.CopyTo(val12, 0);
				}
				list3.CopyTo(val12, num6);
				if (val12 != null) {
					obj.seedFactory = val12;
				}
				break;
			}
			case 100: {
				if (obj == null) {
					Data.GameData reference7 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference7, source);
					obj = reference7;
				}
				string val14 = source.ReadString();
				if (val14 != null) {
					obj.key = val14;
				}
				break;
			}
			default: {
				if (obj == null) {
					Data.GameData reference8 = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference8, source);
					obj = reference8;
				}
				// Unknown field numbers are skipped, so a save written with extra fields still
				// loads.
				source.SkipField();
				break;
			}
			}
		}
		if (obj == null) {
			Data.GameData reference9 = new Data.GameData();
			ProtoBuf.ProtoReader.NoteObject(reference9, source);
			obj = reference9;
		}
		return obj;
	}
	/// <summary>
	/// No fields are written; the type check is the only work, and the record encodes as an empty
	/// message.
	/// </summary>
	private static void Write(Data.InstantSave obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(Data.InstantSave)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.InstantSave), obj.GetType());
		}
	}
	/// <summary>
	/// Every field is unknown to this record and skipped; the result is always a non-null instance.
	/// </summary>
	private static Data.InstantSave Read(Data.InstantSave obj, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
			default: {
				if (obj == null) {
					Data.InstantSave reference = new Data.InstantSave();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (obj == null) {
			Data.InstantSave reference2 = new Data.InstantSave();
			ProtoBuf.ProtoReader.NoteObject(reference2, source);
			obj = reference2;
		}
		return obj;
	}
	private static void Write(Data.Root obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(Data.Root)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.Root), obj.GetType());
		}
		// Children are written as length-prefixed sub-messages under fields 1 and 2; a null child
		// is omitted and left as it is on reading.
		Data.GameData val1 = obj.gameData;
		if (val1 != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(val1, dest);
			Write(val1, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		Data.InstantSave val2 = obj.instantSaveData;
		if (val2 != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(val2, dest);
			Write(val2, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	private static Data.Root Read(Data.Root obj, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
			case 1: {
				if (obj == null) {
					Data.Root reference = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				Data.GameData val1 = obj.gameData;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
				// Reading into the existing child merges new data into it, including appending to
				// its arrays.
				Data.GameData val2 = Read(val1, source);
				ProtoBuf.ProtoReader.EndSubItem(token, source);
				// The child is assigned only if non-null; Read here never returns null, so this
				// always replaces the reference with the merged object.
				if (val2 != null) {
					obj.gameData = val2;
				}
				break;
			}
			case 2: {
				if (obj == null) {
					Data.Root reference2 = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference2, source);
					obj = reference2;
				}
				Data.InstantSave val4 = obj.instantSaveData;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
				Data.InstantSave val5 = Read(val4, source);
				ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (val5 != null) {
					obj.instantSaveData = val5;
				}
				break;
			}
			default: {
				if (obj == null) {
					Data.Root reference3 = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference3, source);
					obj = reference3;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (obj == null) {
			Data.Root reference4 = new Data.Root();
			ProtoBuf.ProtoReader.NoteObject(reference4, source);
			obj = reference4;
		}
		return obj;
	}
	protected override int GetKeyImpl(Type type) {
		// Returns -1 for types not in knownTypes, which tells the base model the type is not
		// handled here.
		return ((IList)knownTypes).IndexOf(type);
	}
	/// <summary>
	/// Keys outside 0 to 2 fall through and write nothing.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest) {
		switch (key) {
		case 0: {
			Write((Data.GameData)value, dest);
			break;
		}
		case 1: {
			Write((Data.InstantSave)value, dest);
			break;
		}
		case 2: {
			Write((Data.Root)value, dest);
			break;
		}
		}
	}
	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source) {
		switch (key) {
		case 0: {
			return Read((Data.GameData)value, source);
		}
		case 1: {
			return Read((Data.InstantSave)value, source);
		}
		case 2: {
			return Read((Data.Root)value, source);
		}
		// An unknown key returns null instead of throwing.
		default: {
			return null;
		}
		}
	}
	public DataBuilder() {
	}
}

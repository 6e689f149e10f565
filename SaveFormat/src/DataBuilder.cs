/*
 * Converts three save-data classes to and from the protobuf binary wire format through
 * protobuf-net's TypeModel base class, using hand-written field-by-field code instead of
 * reflection. The Serialize and Deserialize overrides receive an integer key from GetKeyImpl,
 * which is the type's position in knownTypes, and dispatch on it to a matching Write or Read
 * overload. Root is the outer message: its Write and Read nest GameData and InstantSave as
 * length-delimited sub-messages. Each Read merges into the instance it is given, creating one only
 * when passed null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed class DataBuilder : ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// The order of this array fixes the keys: GameData is 0, InstantSave 1 and Root 2, and the
	/// switches in Serialize and Deserialize must follow the same order.
	/// </summary>
	private static readonly Type[] knownTypes = new Type[] {
		typeof(Data.GameData)
		, typeof(Data.InstantSave)
		, typeof(Data.Root)
	};
	/// <summary>
	/// Fields are written in ascending field-number order, and a field is omitted when it is null
	/// or zero.
	/// </summary>
	private static void Write(Data.GameData obj, ProtoBuf.ProtoWriter dest) {
		// Only the exact GameData type is accepted; a derived instance is rejected through the
		// base class's unexpected-subtype helper, because subclass fields would not be written.
		if (obj.GetType() != typeof(Data.GameData)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.GameData), obj.GetType());
		}
		string dataString = obj.dataString;
		if (dataString != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(dataString, dest);
		}
		int dataInt = obj.dataInt;
		// A zero dataInt is not written, so reading such data leaves dataInt at whatever value the
		// instance already holds.
		if (dataInt != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(dataInt, dest);
		}
		int[] difficulty = obj.difficulty;
		if (difficulty != null) {
			// Arrays are written unpacked: each element gets its own header, so an array of 3
			// writes field 3 three times, and an empty array writes nothing.
			for (int i = 0; i < difficulty.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(difficulty[i], dest);
			}
		}
		int maxDifficultyNumber = obj.maxDifficultyNumber;
		if (maxDifficultyNumber != 0) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(maxDifficultyNumber, dest);
		}
		int[] difficulty_plusMode = obj.difficulty_plusMode;
		if (difficulty_plusMode != null) {
			for (int i = 0; i < difficulty_plusMode.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(difficulty_plusMode[i], dest);
			}
		}
		int[] seedFactory = obj.seedFactory;
		if (seedFactory != null) {
			for (int i = 0; i < seedFactory.Length; i++) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteInt32(seedFactory[i], dest);
			}
		}
		string key = obj.key;
		if (key != null) {
			// Field numbers 7 to 99 are not used by this type, so the key string sits apart at
			// 100.
			ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Reads field headers until the reader returns 0 at the end of the message or sub-message.
	/// Each case creates the GameData lazily, so an existing object passed in is updated instead of
	/// replaced.
	/// </summary>
	private static Data.GameData Read(Data.GameData obj, ProtoBuf.ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
			case 1: {
				// Registering the new instance with the reader before it is filled keeps the
				// reader's object tracking consistent with the returned object.
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				string value = source.ReadString();
				if (value != null) {
					obj.dataString = value;
				}
				break;
			}
			case 2: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				obj.dataInt = source.ReadInt32();
				break;
			}
			case 3: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				// Repeated fields append to any existing array instead of replacing it. For
				// example, existing {3, 5} followed by incoming values 1 and 2 becomes {3, 5, 1,
				// 2}.
				int[] existing = obj.difficulty;
				List<int> list = new List<int>();
				// Both encodings are accepted. Unpacked values arrive one per header, and
				// TryReadFieldHeader consumes consecutive headers with the same field number.
				// Packed values arrive as one length-delimited block that is read until it is
				// exhausted.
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
				int existingLength;
				if (existing == null) {
					existingLength = 0;
				} else {
					existingLength = existing.Length;
				}
				int[] merged = new int[existingLength + list.Count];
				if (existingLength != 0) {
					existing.CopyTo(merged, 0);
				}
				// The new values are copied after the old ones, starting at index existingLength,
				// so their order on the wire is kept.
				list.CopyTo(merged, existingLength);
				if (merged != null) {
					obj.difficulty = merged;
				}
				break;
			}
			case 4: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				obj.maxDifficultyNumber = source.ReadInt32();
				break;
			}
			case 5: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				int[] existing = obj.difficulty_plusMode;
				List<int> list = new List<int>();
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
				int existingLength;
				if (existing == null) {
					existingLength = 0;
				} else {
					existingLength = existing.Length;
				}
				int[] merged = new int[existingLength + list.Count];
				if (existingLength != 0) {
					existing.CopyTo(merged, 0);
				}
				list.CopyTo(merged, existingLength);
				if (merged != null) {
					obj.difficulty_plusMode = merged;
				}
				break;
			}
			case 6: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				// A later, non-consecutive run of field 6 re-enters this case and is appended
				// again through the same merge.
				int[] existing = obj.seedFactory;
				List<int> list = new List<int>();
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
				int existingLength;
				if (existing == null) {
					existingLength = 0;
				} else {
					existingLength = existing.Length;
				}
				int[] merged = new int[existingLength + list.Count];
				if (existingLength != 0) {
					existing.CopyTo(merged, 0);
				}
				list.CopyTo(merged, existingLength);
				if (merged != null) {
					obj.seedFactory = merged;
				}
				break;
			}
			case 100: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				string value = source.ReadString();
				if (value != null) {
					obj.key = value;
				}
				break;
			}
			// Unknown field numbers are skipped instead of failing, so data that contains extra
			// fields can still be read.
			default: {
				if (obj == null) {
					Data.GameData reference = new Data.GameData();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				source.SkipField();
				break;
			}
			}
		}
		// An empty message still produces a new object, so this method returns null only when null
		// is passed in and no fields arrive.
		if (obj == null) {
			Data.GameData reference = new Data.GameData();
			ProtoBuf.ProtoReader.NoteObject(reference, source);
			obj = reference;
		}
		return obj;
	}
	/// <summary>
	/// InstantSave has no serialized fields; writing it only checks the exact type, so inside Root
	/// it becomes an empty length-delimited sub-message.
	/// </summary>
	private static void Write(Data.InstantSave obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(Data.InstantSave)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.InstantSave), obj.GetType());
		}
	}
	/// <summary>
	/// Every field is skipped, so reading yields either the instance passed in, unchanged, or a new
	/// empty one.
	/// </summary>
	private static Data.InstantSave Read(Data.InstantSave obj, ProtoBuf.ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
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
			Data.InstantSave reference = new Data.InstantSave();
			ProtoBuf.ProtoReader.NoteObject(reference, source);
			obj = reference;
		}
		return obj;
	}
	/// <summary>
	/// Each child is written as field 1 or 2 with a length-delimited header; StartSubItem and
	/// EndSubItem wrap the child's output so its length prefix is set correctly.
	/// </summary>
	private static void Write(Data.Root obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(Data.Root)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Data.Root), obj.GetType());
		}
		Data.GameData gameData = obj.gameData;
		if (gameData != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(gameData, dest);
			// C# overload resolution sends this call to the GameData Write overload above.
			Write(gameData, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		Data.InstantSave instantSaveData = obj.instantSaveData;
		if (instantSaveData != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(instantSaveData, dest);
			Write(instantSaveData, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Sub-messages are read inside a StartSubItem and EndSubItem pair, so the nested Read stops at
	/// the child's length limit instead of consuming the rest of the Root.
	/// </summary>
	private static Data.Root Read(Data.Root obj, ProtoBuf.ProtoReader source) {
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
			case 1: {
				if (obj == null) {
					Data.Root reference = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				Data.GameData existing = obj.gameData;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
				// The current child is passed in so that a repeated field 1 merges into the same
				// GameData, matching how protobuf combines duplicate embedded messages.
				Data.GameData merged = Read(existing, source);
				ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (merged != null) {
					obj.gameData = merged;
				}
				break;
			}
			case 2: {
				if (obj == null) {
					Data.Root reference = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				Data.InstantSave existing = obj.instantSaveData;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
				Data.InstantSave merged = Read(existing, source);
				ProtoBuf.ProtoReader.EndSubItem(token, source);
				if (merged != null) {
					obj.instantSaveData = merged;
				}
				break;
			}
			default: {
				if (obj == null) {
					Data.Root reference = new Data.Root();
					ProtoBuf.ProtoReader.NoteObject(reference, source);
					obj = reference;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (obj == null) {
			Data.Root reference = new Data.Root();
			ProtoBuf.ProtoReader.NoteObject(reference, source);
			obj = reference;
		}
		return obj;
	}
	/// <summary>
	/// Returns the index of the exact type in knownTypes, or -1 when the type is not listed;
	/// subclasses are not matched.
	/// </summary>
	protected override int GetKeyImpl(Type type) {
		return ((IList)knownTypes).IndexOf(type);
	}
	/// <summary>
	/// Keys outside 0 to 2 fall through the switch and write nothing.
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
	/// <summary>
	/// The incoming value is cast to the type for its key, so it must be null or an instance of
	/// that type; an unknown key returns null.
	/// </summary>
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
		default: {
			return null;
		}
		}
	}
	/// <summary>
	/// No state is held beyond the static knownTypes table, so any instance behaves the same.
	/// </summary>
	public DataBuilder() {
	}
}

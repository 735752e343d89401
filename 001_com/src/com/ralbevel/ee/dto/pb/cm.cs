using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
namespace com.ralbevel.ee.dto.pb {
}

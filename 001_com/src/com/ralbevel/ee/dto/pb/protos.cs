using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
}

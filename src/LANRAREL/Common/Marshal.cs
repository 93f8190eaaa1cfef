/*
 * An object writes itself to an OctetsStream or reads itself from one; each method returns a
 * stream, so calls can be chained.
 */
namespace LANRAREL.Common
{
    // 序列化接口
    public interface Marshal
    {
        OctetsStream marshal(OctetsStream os);
        OctetsStream unmarshal(OctetsStream os);
    }
	
}

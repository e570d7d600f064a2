// Stand-in for the native PhloemComm library, not the real one: it simulates channels and drives from the
// plain text drive file named by PHLOEM_STUB_CONFIG. Its contract is shared/stand-in.md.
#include <cctype>
#include <cstdint>
#include <cstdlib>
#include <fstream>
#include <cstring>
#include <map>
#include <set>
#include <sstream>
#include <string>
#include <vector>
using namespace std;
#define EX extern "C"

typedef map<string, string> Rec;
typedef map<uint32_t, string> Names;
typedef map<string, string> Texts;
typedef vector<pair<uint32_t, uint32_t>> Items;

static string trim(const string& s)
{
    size_t b = s.find_first_not_of(" \t\r"), e = s.find_last_not_of(" \t\r");
    return b == string::npos ? "" : s.substr(b, e - b + 1);
}

static long long num(const string& s)
{
    return s.size() > 1 && s[0] == '0' && (s[1] == 'x' || s[1] == 'X') ? (long long)strtoull(s.c_str(), 0, 16) : strtoll(s.c_str(), 0, 10);
}

static long long num(const Rec& r, const char* k)
{
    auto it = r.find(k);
    return it == r.end() ? 0 : num(it->second);
}

static const char* S(const Rec& r, const char* k)
{
    auto it = r.find(k);
    return it == r.end() ? nullptr : it->second.c_str();
}

static const char* S(const Names& m, uint32_t k)
{
    auto it = m.find(k);
    return it == m.end() ? nullptr : it->second.c_str();
}

// "v:text;v:text"
static Names names(const string& s)
{
    Names m;
    stringstream ss(s);
    string item;
    while (getline(ss, item, ';'))
    {
        size_t e = item.find(':');
        if (e != string::npos) m[(uint32_t)num(trim(item.substr(0, e)))] = item.substr(e + 1);
    }
    return m;
}

// Hex digit pairs to bytes; other characters are skipped.
static vector<uint8_t> hexBytes(const string& s)
{
    vector<uint8_t> out;
    string digits;
    for (char ch : s)
        if (isxdigit((unsigned char)ch)) digits += ch;
    for (size_t k = 0; k + 1 < digits.size(); k += 2) out.push_back((uint8_t)strtoul(digits.substr(k, 2).c_str(), 0, 16));
    return out;
}

struct Param
{
    Rec r;
    Names names, bits;
    vector<uint32_t> list;
    uint32_t value = 0, cache = 0;
    bool listRead = false;
    int rd = 0, wr = 0, itf = 0;
};

struct Group
{
    Rec r;
    vector<Param> ps;
    bool browsed = false;
};

// The fault logger (number -1) or an event logger: items and records from the file, and what was read.
struct Logger
{
    vector<pair<uint32_t, string>> items, itemsRead;
    vector<uint32_t> log;
    uint32_t number = 0, latest = 0, dataItems = 0;
};

struct Drive
{
    Rec r;
    vector<Group> gs;
    vector<Rec> users, active, infos, infoCache;
    bool browsed = false, inhibit = false;
    int level = 0, timeout = 0;
    uint32_t days = 0, ticks = 0, cmd = 0, ref = 0, words[2] = {}, actual = 0;
    vector<uint32_t> history, commands;
    Items basic, aux;
    set<uint32_t> dcp;
    map<int, Logger> loggers;
    vector<uint8_t> safetyPassword;
    bool safety = false, pending = false;
    set<uint16_t> dataLoggers, functions;
    string pendingName;
    set<string> partitions;
    vector<Rec> langs;
    vector<uint32_t> langCache;
    Texts texts, defaults;
    bool defaultsRead = false;
};

struct Channel
{
    Rec r;
    vector<Drive> ds;
    bool open = false, browsed = false;
};

static vector<Channel> chans;
static string baseDir;
static map<int, Texts> offline;
static int nextMap = 1;

// Rebuilds all state from the drive file; one record a line, "kind|key=value|...".
static void load()
{
    chans.clear();
    const char* file = getenv("PHLOEM_STUB_CONFIG");
    if (!file) return;
    baseDir = file;
    baseDir.erase(baseDir.find_last_of('/') + 1);
    ifstream in(file);
    string line;
    Drive* dr = nullptr;
    Group* gr = nullptr;
    while (getline(in, line))
    {
        line = trim(line);
        if (line.empty() || line[0] == '#') continue;
        stringstream ss(line);
        string kind, field;
        getline(ss, kind, '|');
        kind = trim(kind);
        Rec r;
        while (getline(ss, field, '|'))
        {
            size_t e = field.find('=');
            if (e != string::npos) r[trim(field.substr(0, e))] = trim(field.substr(e + 1));
        }
        if (kind == "channel")
        {
            chans.push_back(Channel{r});
            dr = nullptr;
            gr = nullptr;
        }
        else if (chans.empty()) continue;
        else if (kind == "drive")
        {
            chans.back().ds.push_back(Drive{r});
            dr = &chans.back().ds.back();
            dr->timeout = (int)num(r, "timeout");
            dr->safetyPassword = hexBytes(r["safetypassword"]);
            dr->safetyPassword.resize(8);
            gr = nullptr;
        }
        else if (!dr) continue;
        else if (kind == "group")
        {
            dr->gs.push_back(Group{r});
            gr = &dr->gs.back();
        }
        else if (kind == "param" && gr)
        {
            Param p{r, names(r["names"]), names(r["bitnames"])};
            stringstream ls(r["list"]);
            string v;
            while (getline(ls, v, ',')) p.list.push_back((uint32_t)num(trim(v)));
            p.value = (uint32_t)num(r, "value");
            gr->ps.push_back(p);
        }
        else if (kind == "user") dr->users.push_back(r);
        else if (kind == "faultitem" || kind == "eventitem")
            dr->loggers[kind[0] == 'f' ? -1 : (int)num(r, "logger")].items.push_back({(uint32_t)num(r, "id"), r["name"]});
        else if (kind == "faultlog" || kind == "eventlog")
            dr->loggers[kind[0] == 'f' ? -1 : (int)num(r, "logger")].log.push_back((uint32_t)num(r, "code"));
        else if (kind == "language") dr->langs.push_back(r);
        else if (kind == "active") dr->active.push_back(r);
        else if (kind == "info")
        {
            r.insert({"available", "1"});
            dr->infos.push_back(r);
        }
    }
}

static Channel* C(int c)
{
    return c >= 0 && c < (int)chans.size() ? &chans[c] : nullptr;
}

static Drive* D(int c, int d)
{
    Channel* ch = C(c);
    return ch && ch->open && ch->browsed && d >= 0 && d < (int)ch->ds.size() ? &ch->ds[d] : nullptr;
}

static Group* G(int c, int d, int g)
{
    Drive* dr = D(c, d);
    return dr && dr->browsed && g >= 0 && g < (int)dr->gs.size() ? &dr->gs[g] : nullptr;
}

static Param* P(int c, int d, int g, int i)
{
    Group* gr = G(c, d, g);
    return gr && gr->browsed && i >= 0 && i < (int)gr->ps.size() ? &gr->ps[i] : nullptr;
}

// The parameter with user-visible group and index numbers, browsed or not.
static Param* lookup(Drive* dr, long long g, long long i)
{
    for (Group& gr : dr->gs)
        for (Param& p : gr.ps)
            if (num(gr.r, "index") == g && num(p.r, "index") == i) return &p;
    return nullptr;
}

#define CH(f) Channel* ch = C(c); if (!ch) return f;
#define DR(f) Drive* dr = D(c, d); if (!dr) return f;
#define GR(f) Group* gr = G(c, d, g); if (!gr) return f;
#define PR(f) Drive* dr = D(c, d); Param* p = P(c, d, g, i); if (!p) return f;
#define ABOVE(p) (num((p)->r, "level") > dr->level)

// Channels
EX int _BrowseChannels() { load(); return 0; }
EX int _Refresh() { load(); return 0; }
EX void _DestroyChannels() { chans.clear(); }
EX int _GetNumberOfChannels() { return (int)chans.size(); }
EX uint32_t _Channel_GetPortType(int c) { CH(0) return (uint32_t)num(ch->r, "type"); }
EX const char* _Channel_GetPortTypeName(int c) { CH(nullptr) return S(ch->r, "typename"); }
EX const char* _Channel_GetPortAddress(int c) { CH(nullptr) return S(ch->r, "address"); }
EX const char* _Channel_GetName(int c) { CH(nullptr) return S(ch->r, "name"); }
EX bool _Channel_IsDynamic(int c) { CH(false) return num(ch->r, "dynamic") != 0; }
EX int _InitCommunication(int c) { CH(-1) ch->open = true; return 0; }
EX int _CloseCommunication(int c) { CH(-1) ch->open = false; return 0; }

// Drives
EX int _Channel_BrowseDrives(int c) { CH(-1) if (!ch->open) return -1; ch->browsed = true; return 0; }
EX int _Channel_DestroyDriveList(int c) { CH(-1) if (!ch->open) return -1; ch->browsed = false; return 0; }
EX int _Channel_GetNumberOfDrives(int c) { CH(0) return ch->open && ch->browsed ? (int)ch->ds.size() : 0; }
EX const char* _Drive_GetName(int c, int d) { DR(nullptr) return S(dr->r, "name"); }

// Parameter browsing
EX int _Drive_BrowseGroups(int c, int d) { DR(-1) dr->browsed = true; return 0; }
EX int _Drive_DestroyGroupList(int c, int d)
{
    DR(-1)
    dr->browsed = false;
    for (Group& gr : dr->gs) gr.browsed = false;
    return 0;
}
EX int _Drive_GetNumberOfGroups(int c, int d) { DR(0) return dr->browsed ? (int)dr->gs.size() : 0; }
EX int _Group_BrowseParameters(int c, int d, int g) { GR(-1) gr->browsed = true; return 0; }
EX int _Group_DestroyParamList(int c, int d, int g) { GR(-1) gr->browsed = false; return 0; }
EX int _Group_GetNumberOfParams(int c, int d, int g) { GR(0) return gr->browsed ? (int)gr->ps.size() : 0; }
EX int _Group_GetIndex(int c, int d, int g) { GR(0) return (int)num(gr->r, "index"); }
EX const char* _Group_GetName(int c, int d, int g) { GR(nullptr) return S(gr->r, "name"); }
EX uint16_t _Group_GetStatusWord(int c, int d, int g) { GR(0) return (uint16_t)num(gr->r, "status"); }
EX int _Group_Exists(int c, int d, int gi)
{
    DR(-1)
    for (Group& gr : dr->gs)
        if (num(gr.r, "index") == gi) return 1;
    return 0;
}
EX int _Param_Exists(int c, int d, int gi, int pi) { DR(-1) return lookup(dr, gi, pi) ? 1 : 0; }

#define PGET(T, N, key) EX T _Param_Get##N(int c, int d, int g, int i) { Param* p = P(c, d, g, i); return p ? (T)num(p->r, key) : 0; }
PGET(int, Index, "index")
PGET(uint16_t, StatusWord, "status")
PGET(uint32_t, Minimum, "min")
PGET(uint32_t, Maximum, "max")
PGET(uint32_t, DefaultValue, "default")
PGET(uint16_t, Datainfo, "datainfo")
PGET(uint8_t, DisplayFormat, "format")
PGET(uint8_t, UnitID, "unitid")
PGET(uint32_t, DataType, "datatype")
PGET(int, EDSDataType, "edstype")
EX const char* _Param_GetName(int c, int d, int g, int i) { PR(nullptr) return S(p->r, "name"); }
EX const char* _Param_GetUnitName(int c, int d, int g, int i) { PR(nullptr) return S(p->r, "unit"); }
EX int _Param_ReadDiscreteList(int c, int d, int g, int i) { PR(-1) p->listRead = true; return 0; }
EX int _Param_GetLengthOfDiscreteList(int c, int d, int g, int i) { PR(0) return p->listRead ? (int)p->list.size() : 0; }
EX uint32_t _Param_GetDiscreteListItem(int c, int d, int g, int i, int k)
{
    PR(0)
    return p->listRead && k >= 0 && k < (int)p->list.size() ? p->list[k] : 0;
}
EX uint32_t _Param_GetNumberOfValueNames(int c, int d, int g, int i) { PR(0) return (uint32_t)p->names.size(); }
EX const char* _Param_GetValueName(int c, int d, int g, int i, uint32_t v) { PR(nullptr) return S(p->names, v); }
EX const char* _Param_GetBitPointerValueName(int c, int d, int g, int i, uint32_t v) { PR(nullptr) return S(p->bits, v); }

// Levels
EX int _Login(int c, int d, const char* user, const char* password)
{
    DR(-1)
    for (Rec& u : dr->users)
        if (user && password && u["name"] == user && u["password"] == password)
        {
            dr->level = (int)num(u, "level");
            return 0;
        }
    return 1;
}
EX int _Logout(int c, int d) { DR(-1) dr->level = 0; return 0; }

// Parameter values
static int readValue(Drive* dr, Param* p)
{
    if (ABOVE(p)) return p->rd = 1;
    p->cache = p->value;
    return p->rd = 0;
}
EX int _Param_ReadValue(int c, int d, int g, int i) { PR(-1) return readValue(dr, p); }
EX int _Param_ReadValueOfType(int c, int d, int g, int i, uint16_t type)
{
    PR(-1)
    return type != num(p->r, "datatype") ? (p->rd = 1) : readValue(dr, p);
}
EX uint32_t _Param_GetValue(int c, int d, int g, int i) { PR(0) return p->cache; }
EX int _Param_WriteValue(int c, int d, int g, int i, uint32_t v)
{
    PR(-1)
    if (ABOVE(p) || v < (uint32_t)num(p->r, "min") || v > (uint32_t)num(p->r, "max")) return p->wr = 1;
    p->value = p->cache = v;
    return p->wr = 0;
}
EX int _Param_RestoreParamDefault(int c, int d, int g, int i)
{
    PR(-1)
    if (ABOVE(p)) return 1;
    p->value = (uint32_t)num(p->r, "default");
    return 0;
}
EX int _Param_ReadInterfaces(int c, int d, int g, int i, uint8_t mask) { PR(-1) return p->itf = ABOVE(p) ? 1 : 0; }
EX int _Group_ReadParameterInterfaces(int c, int d, int g, uint8_t mask)
{
    GR(-1)
    Drive* dr = D(c, d);
    int result = 0;
    for (Param& p : gr->ps) result |= p.itf = ABOVE(&p) ? 1 : 0;
    return result;
}
EX uint32_t _Param_GetReadingStatus(int c, int d, int g, int i) { PR(0) return (uint32_t)p->rd; }
EX uint32_t _Param_GetWritingStatus(int c, int d, int g, int i) { PR(0) return (uint32_t)p->wr; }
EX bool _Param_ValueReadingFailed(int c, int d, int g, int i) { PR(false) return p->rd != 0; }
EX bool _Param_ValueWritingFailed(int c, int d, int g, int i) { PR(false) return p->wr != 0; }
EX bool _Param_InterfaceReadingFailed(int c, int d, int g, int i) { PR(false) return p->itf != 0; }
EX int _ReadParamValues(int c, int d, int n, uint16_t* groupIndexes, uint32_t* values)
{
    DR(-1)
    int result = 0;
    for (int k = 0; k < n; k++)
    {
        Param* p = lookup(dr, groupIndexes[k] >> 8, groupIndexes[k] & 255);
        if (p) values[k] = p->value;
        else result = 1;
    }
    return result;
}

// Clock and timeout
EX int _SetTime(int c, int d, uint16_t days, uint32_t ticks)
{
    DR(-1)
    if (ticks >= 86400000U) return 1;
    dr->days = days;
    dr->ticks = ticks;
    return 0;
}
EX int _SetTimeout(int c, int d, int t) { DR(-1) if (t < 0) return 1; dr->timeout = t; return 0; }
EX int _GetTimeout(int c, int d) { DR(0) return dr->timeout; }

// Drive control
static bool active(Drive* dr, int type)
{
    for (Rec& a : dr->active)
        if (num(a, "type") == type) return true;
    return false;
}

// Live status word 0, or the heartbeat word 1.
static uint32_t word(Drive* dr, uint32_t type)
{
    bool fault = active(dr, 0), warning = active(dr, 1);
    if (type == 1) return fault | warning << 1 | active(dr, 2) << 2;
    if (type != 0) return 0;
    uint32_t c = dr->cmd;
    bool ready = !fault && !dr->inhibit, forRef = ready && (c >> 9 & 1), modulating = forRef && (c & 1);
    return 1 | ready << 1 | forRef << 2 | modulating << 3 | dr->inhibit << 6 | warning << 7 | fault << 9 | (c & 1) << 20 |
           (c >> 30 & 1) << 29 | (c >> 31 & 1) << 30;
}

// Removes the active items of that type (with that code unless any); true when there was one.
static bool removeActive(Drive* dr, int type, bool any, uint32_t code)
{
    bool removed = false;
    for (size_t k = dr->active.size(); k-- > 0;)
        if (num(dr->active[k], "type") == type && (any || num(dr->active[k], "code") == code))
        {
            dr->active.erase(dr->active.begin() + k);
            removed = true;
        }
    return removed;
}

EX int _WriteCommandReference(int c, int d, uint32_t command, uint32_t reference)
{
    DR(-1)
    dr->cmd = command;
    dr->ref = reference;
    if (command >> 7 & 1) removeActive(dr, 0, true, 0);
    return 0;
}
EX int _WriteReference(int c, int d, uint32_t reference) { DR(-1) dr->ref = reference; return 0; }
EX int _ReadStatusAndReference(int c, int d)
{
    DR(-1)
    dr->words[0] = word(dr, 0);
    dr->words[1] = word(dr, 1);
    dr->actual = (dr->words[0] >> 3 & 1) && (dr->words[0] >> 30 & 1) ? dr->ref : 0;
    return 0;
}
EX uint32_t _GetCmdRefStatus(int c, int d, int i) { DR(0) return i == 0 || i == 1 ? dr->words[i] : 0; }
EX uint32_t _GetCmdRefActualReference(int c, int d) { DR(0) return dr->actual; }
EX uint32_t _GetCmdRefActualReferenceMin(int c, int d) { DR(0) return (uint32_t)num(dr->r, "refmin"); }
EX uint32_t _GetCmdRefActualReferenceMax(int c, int d) { DR(0) return (uint32_t)num(dr->r, "refmax"); }
EX uint16_t _GetCmdRefActualReferenceScale(int c, int d) { DR(0) return (uint16_t)num(dr->r, "refscale"); }
EX uint16_t _GetCmdRefActualReferenceUnit(int c, int d) { DR(0) return (uint16_t)num(dr->r, "refunit"); }
EX uint32_t _ReadAuxStatusWord(int c, int d, uint32_t type) { DR(0) return word(dr, type); }
EX uint32_t _WriteCommand(int c, int d, uint32_t command) { DR((uint32_t)-1) dr->history.push_back(command); return 0; }
EX int _ReadCommand(int c, int d, int n)
{
    DR(-1)
    dr->commands.assign(dr->history.rbegin(), dr->history.rbegin() + min<size_t>(max(n, 0), dr->history.size()));
    return 0;
}
EX uint32_t _GetCommand(int c, int d, int i) { DR(0) return i >= 0 && i < (int)dr->commands.size() ? dr->commands[i] : 0; }
EX int _RequestStartInhibit(int c, int d) { DR(-1) dr->inhibit = true; return 0; }
EX int _ReleaseStartInhibit(int c, int d) { DR(-1) dr->inhibit = false; return 0; }
EX int _Reboot(int c, int d, uint16_t command)
{
    DR(-1)
    dr->cmd = dr->ref = dr->actual = dr->words[0] = dr->words[1] = 0;
    dr->inhibit = false;
    dr->commands.clear();
    return 0;
}
EX int _ClearNotificationMessage(int c, int d, uint32_t code)
{
    DR(-1)
    return removeActive(dr, 2, false, code) ? 0 : 1;
}

// Device information
EX int _ReadDeviceInfo(int c, int d, int n, uint16_t* ids)
{
    DR(-1)
    if (n < 1) return 1;
    dr->infoCache.clear();
    for (int k = 0; k < n; k++)
    {
        Rec entry{{"enum", to_string(ids[k])}};
        for (Rec& info : dr->infos)
            if (num(info, "enum") == ids[k]) entry = info;
        dr->infoCache.push_back(entry);
    }
    return 0;
}
EX int _GetNumberOfDeviceInfoStructures(int c, int d) { DR(0) return (int)dr->infoCache.size(); }
EX int _GetDeviceInfo(int c, int d, int i, uint8_t* block)
{
    DR(-1)
    if (i < 0 || i >= (int)dr->infoCache.size()) return -1;
    Rec& info = dr->infoCache[i];
    vector<uint8_t> data = hexBytes(info["data"]);
    uint16_t version = (uint16_t)num(info, "version"), number = (uint16_t)num(info, "enum");
    uint32_t length = (uint32_t)data.size();
    memset(block, 0, 200);
    memcpy(block + 4, &version, 2);
    memcpy(block + 6, &number, 2);
    block[8] = (uint8_t)num(info, "available");
    block[9] = (uint8_t)num(info, "type");
    memcpy(block + 12, &length, 4);
    memcpy(block + 16, data.data(), min<size_t>(length, 184));
    return 0;
}
EX int _WriteDeviceInfo(int c, int d, uint16_t number, int length, uint8_t* data)
{
    DR(-1)
    string hex;
    char two[3];
    for (int k = 0; k < length; k++) hex += (snprintf(two, 3, "%02X", data[k]), two);
    for (Rec& info : dr->infos)
        if (num(info, "enum") == number) return info["data"] = hex, 0;
    dr->infos.push_back(Rec{{"enum", to_string(number)}, {"available", "1"}, {"data", hex}});
    return 0;
}
EX uint32_t _GetAdaptiveProgramEngineInterfaceVersion(int c, int d) { DR(0) return (uint32_t)num(dr->r, "apversion"); }

// Connections
EX int _RequestConnection(int c, int d, uint32_t id, uint32_t version) { DR(-1) return version <= (uint32_t)num(dr->r, "connversion") ? 0 : 1; }
EX int _DCP_ChannelOpen(int c, int d, bool open, uint32_t profile)
{
    DR(-1)
    if (open) return dr->dcp.insert(profile), 0;
    return dr->dcp.erase(profile) ? 0 : 1;
}
EX int _SendAuthenticationDataProcessCommand(int c, int d, uint16_t command) { DR(-1) return dr->level > 0 ? 0 : 1; }

// Active faults
EX int _ReadFaultsAndWarnings(int c, int d, int type)
{
    DR(-1)
    dr->basic.clear();
    dr->aux.clear();
    for (Rec& a : dr->active)
    {
        if (num(a, "type") != type) continue;
        dr->basic.push_back({(uint32_t)num(a, "code"), (uint32_t)num(a, "text")});
        if (num(a, "aux")) dr->aux.push_back({(uint32_t)num(a, "aux"), (uint32_t)num(a, "auxtext")});
    }
    return 0;
}

static uint32_t item(const Items& items, int i, bool second)
{
    return i < 0 || i >= (int)items.size() ? 0 : second ? items[i].second : items[i].first;
}

EX int _GetNumberOfBasicFaultItems(int c, int d) { DR(0) return (int)dr->basic.size(); }
EX uint32_t _GetBasicFaultCode(int c, int d, int i) { DR(0) return item(dr->basic, i, false); }
EX uint32_t _GetBasicFaultCodeTextID(int c, int d, int i) { DR(0) return item(dr->basic, i, true); }
EX int _GetNumberOfAuxFaultItems(int c, int d) { DR(0) return (int)dr->aux.size(); }
EX uint32_t _GetAuxFaultCode(int c, int d, int i) { DR(0) return item(dr->aux, i, false); }
EX uint32_t _GetAuxFaultCodeTextID(int c, int d, int i) { DR(0) return item(dr->aux, i, true); }

// Fault logger and event loggers
static Logger* L(Drive* dr, int logger)
{
    auto it = dr->loggers.find(logger);
    return it == dr->loggers.end() ? nullptr : &it->second;
}

static int readNumber(Logger* l)
{
    l->number = (uint32_t)l->log.size();
    l->latest = l->number - 1;
    return 0;
}

static int readItems(Logger* l)
{
    l->itemsRead = l->items;
    return 0;
}

// Reads the records from latest - offset back, at most size of them, with one or every item each.
static int readData(Logger* l, uint16_t latest, uint16_t offset, int16_t size, bool full)
{
    if ((int)latest > (int)l->log.size() - 1 || size < 0) return 1;
    int records = min<int>(size, max(0, latest - offset + 1));
    l->dataItems = (uint32_t)(records * (full ? l->items.size() : 1));
    return 0;
}

static const char* itemName(Logger* l, uint32_t id)
{
    for (auto& item : l->itemsRead)
            if (item.first == id) return item.second.c_str();
    return nullptr;
}

#define LG(f) DR(f) Logger* l = L(dr, -1); if (!l) return f;
#define EL(f) DR(f) Logger* l = L(dr, logger); if (!l || logger < 0) return f;
EX int _FaultLogger_ReadFaultNumberAndLatestIndex(int c, int d) { LG(-1) return readNumber(l); }
EX int _FaultLogger_ReadFaultInterfaceItems(int c, int d) { LG(-1) return readItems(l); }
EX int _FaultLogger_ReadBasicFaultData(int c, int d, uint16_t latest, uint16_t offset, int16_t size) { LG(-1) return readData(l, latest, offset, size, false); }
EX int _FaultLogger_ReadFullFaultData(int c, int d, uint16_t latest, uint16_t offset, int16_t size) { LG(-1) return readData(l, latest, offset, size, true); }
EX uint32_t _FaultLogger_GetNumberOfFaultsInLogger(int c, int d) { LG(0) return l->number; }
EX uint32_t _FaultLogger_GetLatestIndex(int c, int d) { LG(0) return l->latest; }
EX uint32_t _FaultLogger_GetNumberOfFaultInterfaceItems(int c, int d) { LG(0) return (uint32_t)l->itemsRead.size(); }
EX uint32_t _FaultLogger_GetNumberOfFaultDataItems(int c, int d) { LG(0) return l->dataItems; }
EX const char* _FaultLogger_GetNameOfFaultId(int c, int d, uint32_t id) { LG(nullptr) return itemName(l, id); }
EX int _GetNumberOfEventLoggers(int c, int d) { DR(0) return dr->loggers.empty() ? 0 : max(0, dr->loggers.rbegin()->first + 1); }
EX int _EventLogger_ReadEventNumberAndLatestIndex(int c, int d, int logger) { EL(-1) return readNumber(l); }
EX int _EventLogger_ReadEventInterfaceItems(int c, int d, int logger) { EL(-1) return readItems(l); }
EX int _EventLogger_ReadBasicEventData(int c, int d, int logger, uint16_t latest, uint16_t offset, int16_t size) { EL(-1) return readData(l, latest, offset, size, false); }
EX uint32_t _EventLogger_GetNumberOfEventsInLogger(int c, int d, int logger) { EL(0) return l->number; }
EX uint32_t _EventLogger_GetLatestIndex(int c, int d, int logger) { EL(0) return l->latest; }
EX uint32_t _EventLogger_GetNumberOfEventInterfaceItems(int c, int d, int logger) { EL(0) return (uint32_t)l->itemsRead.size(); }
EX uint32_t _EventLogger_GetNumberOfEventDataItems(int c, int d, int logger) { EL(0) return l->dataItems; }

// Safety management
EX int _SafetyManagement_LogIn(int c, int d, uint8_t* password)
{
    DR(-1)
    if (memcmp(password, dr->safetyPassword.data(), 8)) return 1;
    dr->safety = true;
    return 0;
}
EX int _SafetyManagement_ChangePassword(int c, int d, uint8_t* oldPassword, uint8_t* newPassword)
{
    DR(-1)
    if (memcmp(oldPassword, dr->safetyPassword.data(), 8)) return 1;
    dr->safetyPassword.assign(newPassword, newPassword + 8);
    return 0;
}
EX int _SafetyManagement_ResetModule(int c, int d) { DR(-1) return dr->safety ? 0 : 1; }
EX int _SafetyManagement_InvalidateConfiguration(int c, int d) { DR(-1) return dr->safety ? 0 : 1; }

// Data logger; a signal of type 1 names a parameter by group * 256 + index.
static bool signalsKnown(Drive* dr, const uint8_t* signals, int count, int size)
{
    for (int k = 0; k < count; k++)
    {
        uint16_t type;
        uint32_t id;
        memcpy(&type, signals + k * size, 2);
        memcpy(&id, signals + k * size + 4, 4);
        if (type == 1 && !lookup(dr, id >> 8, id & 255)) return false;
    }
    return true;
}

EX int _WriteDataLoggerConfiguration(int c, int d, uint16_t logger, uint16_t mode, uint32_t interval, uint16_t multiplier,
                                     uint32_t postTriggerCount, uint16_t count, const uint8_t* signals)
{
    DR(-1)
    if (count == 0) return dr->dataLoggers.erase(logger), 0;
    if (!signalsKnown(dr, signals, count, 12)) return 1;
    dr->dataLoggers.insert(logger);
    return 0;
}
EX int _DataLoggerActiveFunctionConfig(int c, int d, uint16_t id, uint16_t function, uint32_t interval, uint16_t multiplier,
                                       uint16_t signalType, uint32_t signalId, uint32_t dataFormat, uint16_t count, uint32_t* arguments)
{
    DR(-1)
    dr->functions.insert(id);
    return 0;
}
EX int _WriteDataLoggerTriggerConfiguration(int c, int d, uint16_t trigger, uint32_t timeLevel, uint16_t multiplier, uint32_t mode,
                                            uint16_t signalCount, const uint8_t* signals, uint32_t loggerCount, uint16_t* loggers,
                                            uint16_t functionCount, uint16_t* functions)
{
    DR(-1)
    for (uint32_t k = 0; k < loggerCount; k++)
        if (!dr->dataLoggers.count(loggers[k])) return 1;
    for (uint16_t k = 0; k < functionCount; k++)
        if (!dr->functions.count(functions[k])) return 1;
    return signalsKnown(dr, signals, signalCount, 20) ? 0 : 1;
}
EX int _WriteDataLoggerCommand(int c, int d, uint16_t logger, uint32_t command) { DR(-1) return dr->dataLoggers.count(logger) ? 0 : 1; }

// Partitions
EX int _StartPartitionCreation(int c, int d, uint8_t slot, const char* name, uint32_t start, uint32_t size, uint16_t properties)
{
    DR(-1)
    if (!name) return 1;
    dr->pendingName = name;
    dr->pending = true;
    return 0;
}
EX int _CreatePartitionProperty(int c, int d, uint32_t value, uint16_t id) { DR(-1) return dr->pending ? 0 : 1; }
EX int _CreatePartition(int c, int d)
{
    DR(-1)
    if (!dr->pending) return 1;
    dr->partitions.insert(dr->pendingName);
    dr->pending = false;
    return 0;
}
EX int _PartitionDelete(int c, int d, uint8_t type, const char* name) { DR(-1) return name && dr->partitions.erase(name) ? 0 : 1; }
EX int _ErasePartition(int c, int d, const char* name) { DR(-1) return name && dr->partitions.count(name) ? 0 : 1; }

// Languages and texts: "Key id0 id1 ...=text" lines; one beginning "[G.I=V] " is taken only when taken(G, I, V).
template <class F> static void parseTexts(istream& in, Texts& out, F taken)
{
    string line;
    while (getline(in, line))
    {
        line = trim(line);
        if (line.empty() || line[0] == '#') continue;
        if (line[0] == '[')
        {
            size_t dot = line.find('.'), eq = line.find('='), close = line.find(']');
            if (close == string::npos || dot > eq || eq > close) continue;
            if (!taken(num(line.substr(1, dot - 1)), num(line.substr(dot + 1, eq - dot - 1)), num(line.substr(eq + 1, close - eq - 1)))) continue;
            line = trim(line.substr(close + 1));
        }
        size_t e = line.find('=');
        if (e == string::npos) continue;
        stringstream ids(line.substr(0, e));
        string key, word;
        while (ids >> word) key += (key.empty() ? "" : " ") + word;
        out[key] = line.substr(e + 1);
    }
}

static bool parseDriveFile(Drive* dr, const string& file, Texts& out)
{
    ifstream in(baseDir + file);
    if (!in) return false;
    parseTexts(in, out, [dr](long long g, long long i, long long v) { Param* p = lookup(dr, g, i); return p && p->value == (uint32_t)v; });
    return true;
}

static Rec* language(Drive* dr, uint32_t code)
{
    for (Rec& lang : dr->langs)
        if (num(lang, "code") == code) return &lang;
    return nullptr;
}

EX int _ReadSupportedLanguages(int c, int d)
{
    DR(-1)
    dr->langCache.clear();
    for (Rec& lang : dr->langs) dr->langCache.push_back((uint32_t)num(lang, "code"));
    return 0;
}
EX int _GetNumberOfSupportedLanguages(int c, int d) { DR(0) return (int)dr->langCache.size(); }
EX uint32_t _GetSupportedLanguage(int c, int d, int i) { DR(0) return i >= 0 && i < (int)dr->langCache.size() ? dr->langCache[i] : 0; }
EX int _ChangeLanguage(int c, int d, uint32_t code) { DR(-1) return language(dr, code) ? 0 : 1; }
EX int _UploadAndParseLanguageFiles(int c, int d, uint32_t code)
{
    DR(-1)
    Rec* lang = language(dr, code);
    Texts texts;
    if (!lang || !parseDriveFile(dr, (*lang)["file"], texts)) return 1;
    dr->texts = texts;
    return 0;
}

static string serialize(const Texts& texts)
{
    string out;
    for (auto& t : texts) out += t.first + "=" + t.second + "\n";
    return out;
}

EX int _GetLanguageParsingInfoLength(int c, int d) { DR(0) return (int)serialize(dr->texts).size(); }
EX int _GetLanguageParsingInfo(int c, int d, char* buffer)
{
    DR(-1)
    string info = serialize(dr->texts);
    memcpy(buffer, info.data(), info.size());
    return 0;
}
EX int _SetLanguageParsingInfo(int c, int d, const char* buffer, int length)
{
    DR(-1)
    stringstream in(length > 0 ? string(buffer, length) : string());
    dr->texts.clear();
    parseTexts(in, dr->texts, [](long long, long long, long long) { return false; });
    return 0;
}

EX int _ReadAndParseOfflineLanguageFiles(char** names, int n, int* groups, int* indexes, uint32_t* values, int m)
{
    Texts texts;
    auto taken = [&](long long g, long long i, long long v) {
        for (int k = 0; k < m; k++)
            if (groups[k] == g && indexes[k] == i && values[k] == (uint32_t)v) return true;
        return false;
    };
    for (int k = 0; k < n; k++)
    {
        ifstream in(names[k] ? names[k] : "");
        if (!names[k] || !in) return -2;
        parseTexts(in, texts, taken);
    }
    offline[nextMap] = texts;
    return nextMap++;
}
EX void _DestroyOfflineTexts(int id) { offline.erase(id); }
EX void _DestroyAllOfflineTexts() { offline.clear(); }

static const char* text(Texts* texts, const char* name, initializer_list<unsigned long long> ids)
{
    if (!texts) return nullptr;
    string key = name;
    for (unsigned long long id : ids) key += " " + to_string(id);
    auto it = texts->find(key);
    return it == texts->end() ? nullptr : it->second.c_str();
}

static Texts* driveTexts(int c, int d)
{
    Drive* dr = D(c, d);
    return dr ? &dr->texts : nullptr;
}

static Texts* mapTexts(int id)
{
    auto it = offline.find(id);
    return it == offline.end() ? nullptr : &it->second;
}

// The drive's first listed language file, read once.
static Texts* defaultTexts(int c, int d)
{
    DR(nullptr)
    if (!dr->defaultsRead && !dr->langs.empty()) parseDriveFile(dr, dr->langs[0]["file"], dr->defaults);
    dr->defaultsRead = true;
    return &dr->defaults;
}

EX const char* _GetDefaultTextItem(int c, int d, uint64_t a) { return text(defaultTexts(c, d), "TextItem", {a}); }
EX const char* _GetDefaultTextItem32(int c, int d, uint32_t a) { return text(defaultTexts(c, d), "TextItem32", {a}); }
EX const char* _GetDefaultTextItem64(int c, int d, uint64_t a) { return text(defaultTexts(c, d), "TextItem64", {a}); }

// Each text lookup in both forms: by channel and drive, and by offline map id.
#define TEXT(N, P, ...)                                                                                         \
    EX const char* _Get##N(int c, int d P) { return text(driveTexts(c, d), #N, {__VA_ARGS__}); }                \
    EX const char* _Get##N##Offline(int m P) { return text(mapTexts(m), #N, {__VA_ARGS__}); }
#define L1 , uint64_t a
#define U1 , uint32_t a
#define U2 U1, uint32_t b
#define U3 U2, uint32_t e
TEXT(TextItem, L1, a)
TEXT(TextItem32, U1, a)
TEXT(TextItem64, L1, a)
TEXT(ParameterGroupName, U1, a)
TEXT(UnitName, U1, a)
TEXT(TextFile, U1, a)
TEXT(ParameterName, U2, a, b)
TEXT(ParameterHidingLevelName, U2, a, b)
TEXT(ParameterInfoHeader, U2, a, b)
TEXT(IOGroupName, U2, a, b)
TEXT(AssistantFileNameText, U2, a, b)
TEXT(AssistantChoicedialogPrompt, U2, a, b)
TEXT(AssistantMessage, U2, a, b)
TEXT(AssistantMessageHeader, U2, a, b)
TEXT(AssistantChoicedialogChoice, U2, a, b)
TEXT(AssistantCode, U2, a, b)
TEXT(AssistantIcon, U2, a, b)
TEXT(AssistantAnimation, U2, a, b)
TEXT(FaultText, U2, a, b)
TEXT(AlarmText, U2, a, b)
TEXT(NoticeText, U2, a, b)
TEXT(FaultDataName, U2, a, b)
TEXT(ShortFaultName, U2, a, b)
TEXT(Icon, U2, a, b)
TEXT(Animation, U2, a, b)
TEXT(PanelLabel, U2, a, b)
TEXT(PanelGUIcode, U2, a, b)
TEXT(PanelGUIcodeLayout, U2, a, b)
TEXT(GeneralPurposeText, U2, a, b)
TEXT(MessageText, U2, a, b)
TEXT(RestoreActivityDetailName, U2, a, b)
TEXT(ParameterValueName, U3, a, b, e)
TEXT(BitPointerValueName, U3, a, b, e)
TEXT(ParameterBitName, U3, a, b, e)
TEXT(ParameterBitValueName, U3, a, b, e)
TEXT(IOChannelName, U3, a, b, e)
TEXT(ParameterLogicalGrpName, U3, a, b, e)
TEXT(ParamerEditHint, U3, a, b, e)
TEXT(FaultHandlerID, U3, a, b, e)
TEXT(RestoreActivityOutcomeName, U3, a, b, e)

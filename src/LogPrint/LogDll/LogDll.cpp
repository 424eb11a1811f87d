// LogDll: the native logger that LogDebug.Log (Log.cs) calls through DllImport.
#include <chrono>
#include <cstdio>
#include <ctime>
#include <filesystem>
#include <fstream>
#include <mutex>
#include <string>

namespace fs = std::filesystem;
using Lock = std::lock_guard<std::mutex>;

static std::mutex logMutex;
static int logLevel = 63, maxFileSize = 10 << 20, maxTotalFileSize = 100 << 20;
static std::string logFilePath = "log.txt";

// Backup(0) is the log file itself, Backup(1) its newest backup.
static std::string Backup(int i) { return i ? logFilePath + "." + std::to_string(i) : logFilePath; }

static long long SizeOf(const std::string& path)
{
    std::error_code ec;
    long long size = fs::file_size(path, ec);
    return ec ? 0 : size;
}

static void Write(int level, char letter, const char* s)
{
    Lock lock(logMutex);
    if (!(logLevel & level)) return;
    auto now = std::chrono::system_clock::now();
    std::time_t t = std::chrono::system_clock::to_time_t(now);
    int ms = (int)(now.time_since_epoch() / std::chrono::milliseconds(1) % 1000);
    char head[48];
    size_t n = std::strftime(head, sizeof head, "%Y-%m-%d %H:%M:%S", std::localtime(&t));
    std::snprintf(head + n, sizeof head - n, ".%03d [%c] ", ms, letter);
    std::string line = head + std::string(s ? s : "") + "\n";

    std::error_code ec;
    fs::create_directories(fs::path(logFilePath).parent_path(), ec);
    long long size = SizeOf(logFilePath);
    if (size > 0 && size + (long long)line.size() > maxFileSize)
    {
        int last = 1;
        while (fs::exists(Backup(last))) last++;
        for (; last > 0; last--) fs::rename(Backup(last - 1), Backup(last), ec);
    }
    std::ofstream(logFilePath, std::ios::app) << line;

    long long total = 0;
    for (int i = 0; fs::exists(Backup(i)); i++)
        if ((total += SizeOf(Backup(i))) > maxTotalFileSize && i > 0) fs::remove(Backup(i), ec);
}

extern "C"
{
    void LogT(const char* s) { Write(1, 'T', s); }
    void LogV(const char* s) { Write(2, 'V', s); }
    void LogD(const char* s) { Write(4, 'D', s); }
    void LogI(const char* s) { Write(8, 'I', s); }
    void LogW(const char* s) { Write(16, 'W', s); }
    void LogE(const char* s) { Write(32, 'E', s); }
    void SetLogLevel(int level) { Lock lock(logMutex); logLevel = level; }
    int GetLogLevel() { Lock lock(logMutex); return logLevel; }
    void SetLogFilePath(const char* path) { Lock lock(logMutex); logFilePath = path ? path : "log.txt"; }
    const char* GetLogFilePath() { Lock lock(logMutex); return logFilePath.c_str(); }
    void SetMaxFileSize(int size) { Lock lock(logMutex); maxFileSize = size; }
    int GetMaxFileSize() { Lock lock(logMutex); return maxFileSize; }
    void SetMaxTotalFileSize(int size) { Lock lock(logMutex); maxTotalFileSize = size; }
    int GetMaxTotalFileSize() { Lock lock(logMutex); return maxTotalFileSize; }
}
